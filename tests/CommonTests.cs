/*
 * Tests the app's pure conversions and small utilities with no running game: power-up, input and
 * rate-us mappings in DomainTypeConverter, server error ids in AppError, save rows through
 * SQLEncode, listener removal in Signal, and price parsing. PowerUpConsts and ConstantStatic are
 * static and shared by every test in the process, so each test that compares against them calls
 * ApplyStaticIds itself before any converter call rather than relying on test order.
 */
using System.Collections.Generic;
using m3core.v3.type;
using Modules.App.Data.Powerups;
using Modules.App.Data.RateUs;
using Modules.App.Data.Resources;
using Modules.App.Helpers;
using Modules.App.Services.Error;
using Modules.App.Services.Network.Data;
using Modules.App.Services.SQLite;
using Modules.App.Services.SQLite.Wrap;
using Modules.Game.Core.Data.Types.Enum.Input;
using Common.Tools.Signal.Impl;
using Common.Utils;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        /// <summary>
        /// The five power-up types the round-trip test walks; the set-size checks compare against
        /// this Length, so any type added here must map to its own core power and its own resource.
        /// </summary>
        private static readonly PowerUpType[] PowerUps =
        {
            PowerUpType.RemoveOne, PowerUpType.RemoveLine, PowerUpType.SwapTwo, PowerUpType.Remove3Area3x3, PowerUpType.Shuffle
        };

        /// <summary>
        /// The power-up ids and rate-us codes as the bundled static data sets them.
        /// </summary>
        private static void ApplyStaticIds()
        {
            // Distinct ids 1..5 let every id lead back to exactly one power-up type in the id
            // round trip.
            PowerUpConsts.RemoveOne = 1;
            PowerUpConsts.RemoveLine = 2;
            PowerUpConsts.SwapTwo = 3;
            PowerUpConsts.Remove3Area3x3 = 4;
            PowerUpConsts.Shuffle = 5;

            // NoDecision is the code the rate-us test expects for RateUsChoice.None in both
            // directions.
            ConstantStatic.RateUsNoDecision = 0;
            ConstantStatic.RateUsAccepted = 1;
            ConstantStatic.RateUsRejected = 2;
            ConstantStatic.RateUsLater = 3;
        }

        #region DomainTypeConverter

        [Fact]
        public void PowerUps_MapOneToOneToCorePowersIdsAndResources()
        {
            // Set first so the ids read back below match the values assigned in ApplyStaticIds.
            ApplyStaticIds();
            var powers = new HashSet<TypePower>();
            var resources = new HashSet<VirtualResourceType>();

            foreach (var powerUp in PowerUps)
            {
                // Both GetPowerupType overloads must invert each other, and no real power-up may
                // fall to NO_POWER.
                TypePower power = DomainTypeConverter.GetPowerupType(powerUp);
                Assert.NotEqual(TypePower.NO_POWER, power);
                Assert.Equal(powerUp, DomainTypeConverter.GetPowerupType(power));
                powers.Add(power);

                int id = DomainTypeConverter.GetPowerUpIdByType(powerUp);
                Assert.Equal(powerUp, DomainTypeConverter.GetPowerUpTypeById(id));

                VirtualResourceType resource = DomainTypeConverter.GetPowerupPurchaseType(powerUp);
                // Id, type and resource form a closed triangle: the resource reached by type must
                // equal the one reached by id, and lead back to the same id.
                Assert.Equal(resource, DomainTypeConverter.GetResourcePowerUpTypeById(id));
                Assert.Equal(id, DomainTypeConverter.GetPowerUpIdByResourceType(resource));
                resources.Add(resource);
            }

            // Equal counts prove the mapping is one to one; if two power-ups shared a resource,
            // resources.Count would be 4 against a Length of 5.
            Assert.Equal(PowerUps.Length, powers.Count);
            Assert.Equal(PowerUps.Length, resources.Count);
            // 99 lies outside the ids 1..5 set above, so unmapped ids and NO_POWER give None, and
            // None gives id 0.
            Assert.Equal(PowerUpType.None, DomainTypeConverter.GetPowerupType(TypePower.NO_POWER));
            Assert.Equal(PowerUpType.None, DomainTypeConverter.GetPowerUpTypeById(99));
            Assert.Equal(VirtualResourceType.None, DomainTypeConverter.GetResourcePowerUpTypeById(99));
            Assert.Equal(0, DomainTypeConverter.GetPowerUpIdByType(PowerUpType.None));
        }

        [Fact]
        public void CoreInputs_OnlyPowerUpInputsGiveAPowerUp()
        {
            Assert.Equal(PowerUpType.RemoveLine, DomainTypeConverter.GetPowerUpType(CoreInputType.PowerupRemoveLine));
            // The core input's name differs from the domain type's, yet it still maps to
            // Remove3Area3x3.
            Assert.Equal(PowerUpType.Remove3Area3x3, DomainTypeConverter.GetPowerUpType(CoreInputType.PowerupRemove3Group3x3));
            Assert.Equal(PowerUpType.RemoveOne, DomainTypeConverter.GetPowerUpType(CoreInputType.PowerupRemoveOne));
            Assert.Equal(PowerUpType.SwapTwo, DomainTypeConverter.GetPowerUpType(CoreInputType.PowerupSwapTwo));
            Assert.Equal(PowerUpType.Shuffle, DomainTypeConverter.GetPowerUpType(CoreInputType.PowerupShuffle));
            // A plain swap is not a power-up input and gives None.
            Assert.Equal(PowerUpType.None, DomainTypeConverter.GetPowerUpType(CoreInputType.Swap));
        }

        [Fact]
        public void RateUsChoices_RoundTripThroughTheServerCodes()
        {
            ApplyStaticIds();

            // None is left out of the loop and checked on its own against RateUsNoDecision below.
            foreach (var choice in new[] { RateUsChoice.Accept, RateUsChoice.Reject, RateUsChoice.Later })
            {
                Assert.Equal(choice, DomainTypeConverter.GetRateUsChoiceType(DomainTypeConverter.GetRateUsChoiceCode(choice)));
            }

            Assert.Equal(ConstantStatic.RateUsNoDecision, DomainTypeConverter.GetRateUsChoiceCode(RateUsChoice.None));
            Assert.Equal(RateUsChoice.None, DomainTypeConverter.GetRateUsChoiceType(ConstantStatic.RateUsNoDecision));
        }

        #endregion

        #region AppError

        [Fact]
        public void ServerErrorIds_MapToTheStatusesServerCommandsChecks()
        {
            // 1: no answer; 103: the client's static data is out of date (ServerCommands downloads
            // it); 201: unknown user.
            Assert.Equal(AppErrorStatus.NetworkNoConnection, AppError.GetServerErrorStatus(1));
            Assert.Equal(AppErrorStatus.ServerStaticVersionIsNotCorrect, AppError.GetServerErrorStatus(103));
            Assert.Equal(AppErrorStatus.ServerCantFindUserWithSuchId, AppError.GetServerErrorStatus(201));
            // Ids with no mapping, including negative ones, give UnknowApplicationError.
            Assert.Equal(AppErrorStatus.UnknowApplicationError, AppError.GetServerErrorStatus(106));
            Assert.Equal(AppErrorStatus.UnknowApplicationError, AppError.GetServerErrorStatus(-1));
        }

        #endregion

        #region Save rows

        [Fact]
        public void SaveRows_RoundTripThroughEncodeAndDecode()
        {
            // One SQLEncode instance encodes and decodes both row types.
            var encode = new SQLEncode();

            var progress = new SqProgress
            {
                id = 7,
                completeDreamLevel = true,
                numberScoreInALevel = 12345,
                numberOfRemovedStone = 3
            };
            // Encode fills the row's data field; Decode then returns a new row read from that
            // data.
            progress.Encode(encode);
            Assert.NotEmpty(progress.data);

            SqProgress decoded = progress.Decode(encode);
            Assert.Equal(7, decoded.id);
            Assert.True(decoded.completeDreamLevel);
            Assert.Equal(12345, decoded.numberScoreInALevel);
            Assert.Equal(3, decoded.numberOfRemovedStone);
            // A row that was never encoded decodes to null, so callers must check the result.
            Assert.Null(new SqProgress().Decode(encode));

            var player = new SqlPlayer { id = 1, coins = 250, token = "token", name = "Player" };
            player.Encode(encode);
            SqlPlayer decodedPlayer = player.Decode(encode);
            Assert.Equal(250, decodedPlayer.coins);
            Assert.Equal("token", decodedPlayer.token);
            Assert.Equal("Player", decodedPlayer.name);
        }

        #endregion

        #region Signal

        [Fact]
        public void Signal_ListenerRemovedDuringDispatchIsSkippedAndTheRestStillRun()
        {
            var signal = new Signal<int>();
            var calls = new List<string>();
            System.Action<int> second = value => calls.Add("second");
            // Declared as null first so the lambda can refer to itself when removing its own
            // listener.
            System.Action<int> first = null;
            first = value =>
            {
                calls.Add("first " + value);
                signal.RemoveListener(first);
                signal.RemoveListener(second);
            };
            signal.AddListener(first);
            signal.AddListener(second);
            signal.AddListener(value => calls.Add("third"));

            // First dispatch: first logs "first 5", removes itself and second, second is skipped
            // and third still runs; second dispatch reaches only third, giving "first 5", "third",
            // "third".
            signal.Dispatch(5);
            signal.Dispatch(6);

            Assert.Equal(new[] { "first 5", "third", "third" }, calls);
        }

        #endregion

        #region ProductUtils

        [Fact]
        public void Prices_SplitIntoCurrencyAndAnAmountWithADecimalDot()
        {
            // The thousands dot is dropped and the decimal comma becomes a dot, so "1.234,56 €"
            // gives "1234.56"; the currency is found whether it comes after the amount or before
            // it, as in "$5".
            Assert.Equal(new[] { "€", "1234.56" }, ProductUtils.ParsePrice("1.234,56 €"));
            Assert.Equal(new[] { "$", "5" }, ProductUtils.ParsePrice("$5"));
        }

        #endregion
    }
}
