/*
 * Unit tests on four in-memory models, each built with new and no game running. They cover coin
 * spending and life refill on the player model, purchase lookup and the stack of interrupted
 * internal purchases on the store model, beaten-friend and top-ten queries on the friends model's
 * per-level leaderboard, and tutorial lookups and the need flag on the tutorial model. Each test
 * builds its own model, so no state is shared between tests and their order does not matter.
 */
using System.Collections.Generic;
using m3core.v3.type;
using Modules.App.Data.Levels;
using Modules.App.Data.Purchases;
using Modules.App.Data.Resources;
using Modules.App.Data.Tutorial;
using Modules.App.Data.Users;
using Modules.App.Models;
using Xunit;

namespace Tests
{
    public class ModelsTests
    {
        [Fact]
        public void SpendCoins_TakesCoinsOnlyWhenTheyCoverTheCost()
        {
            // A new model already has a CurrentPlayer whose coins can be set directly. The refused
            // spend of 60 against 50 must leave the balance at 50, so a failed spend changes
            // nothing, while spending exactly the balance succeeds and leaves 0.
            var model = new PlayerModel();
            model.CurrentPlayer.Coins = 50;

            Assert.False(model.SpendCoins(60));
            Assert.Equal(50, model.CurrentPlayer.Coins);

            Assert.True(model.SpendCoins(50));
            Assert.Equal(0, model.CurrentPlayer.Coins);
        }

        [Fact]
        public void Lifes_RefillUpToFive()
        {
            var model = new PlayerModel();

            // Full is five lives, so the refill count is five minus the current lives: 2 lives
            // need 3, and 5 lives need 0 and count as full.
            model.CurrentPlayer.Lifes = 2;
            Assert.False(model.IsFullLifes());
            Assert.Equal(3, model.GetLifesToRefill());

            model.CurrentPlayer.Lifes = 5;
            Assert.True(model.IsFullLifes());
            Assert.Equal(0, model.GetLifesToRefill());
        }

        [Fact]
        public void Store_FindsPurchasesAndKeepsTheInterruptedInternalOne()
        {
            var model = new StoreModel();
            // Only the coins purchase is external, which is why GetStoreIDsList gives just
            // "coins_100"; the two internal purchases are still found by id and by resource type.
            var coins = NewPurchase("coins_100", PurchaseTargetType.External, VirtualResourceType.Coins);
            var refill = NewPurchase("lifesRefillPurchase", PurchaseTargetType.Internal, VirtualResourceType.LifesRefill);
            var shuffle = NewPurchase("powerup_5", PurchaseTargetType.Internal, VirtualResourceType.PowerupShuffle);
            model.AddExternalPurchase(coins);
            model.AddInternalPurchase(refill);
            model.AddInternalPurchase(shuffle);

            Assert.Same(coins, model.GetPurchaseByID("coins_100"));
            Assert.Same(refill, model.GetPurchaseByID("lifesRefillPurchase"));
            Assert.Null(model.GetPurchaseByID("unknown"));
            Assert.Same(shuffle, model.GetPurchaseByType(VirtualResourceType.PowerupShuffle));
            Assert.Equal(new[] { "coins_100" }, model.GetStoreIDsList());

            // The shop interrupts the power-up offer; once the coin purchase is cleared the offer
            // comes back from the stack.
            model.CurrentPurchase = shuffle;
            model.CurrentPurchase = coins;
            model.CurrentPurchase = null;
            // A count of exactly one shows that the external coins purchase and the null are not
            // stacked; only the interrupted internal offer is.
            Assert.Equal(1, model.PreviousInternalPurchases.Count);
            Assert.Same(shuffle, model.PreviousInternalPurchases.Pop());
        }

        [Fact]
        public void Friends_BeatenFriendsAndFirst10ScoresComeFromTheLevelLeaderboard()
        {
            var model = new FriendsModel();
            // Before any leaderboard is added for level 3, both queries return null rather than an
            // empty list, so callers must check for null.
            Assert.Null(model.GetBeatedFriends(3, 500, 0));
            Assert.Null(model.GetFirst10Scores(3));

            var scores = new List<LevelScore>();
            // Scores are added from 1200 down to 100, so the leaderboard is highest first and
            // friend fi has score i * 100.
            for (int i = 12; i >= 1; i--)
            {
                scores.Add(new LevelScore { NumberScore = i * 100, Friend = new Friend { Id = "f" + i, Name = "F" + i } });
            }
            model.AddLeaderboard(3, scores);

            // 450 -> 750 beats the friends at 500, 600 and 700, not the one at 400 beaten before.
            List<Friend> beaten = model.GetBeatedFriends(3, 750, 450);
            // The beaten friends come back in leaderboard order, highest first. Equal old and new
            // scores beat nobody and give an empty list, not null.
            Assert.Equal(new[] { "f7", "f6", "f5" }, beaten.ConvertAll(f => f.Id).ToArray());
            Assert.Empty(model.GetBeatedFriends(3, 300, 300));

            List<LevelScore> first = model.GetFirst10Scores(3);
            // Of the 12 entries only ten come back, starting from the top score of 1200.
            Assert.Equal(10, first.Count);
            Assert.Equal(1200, first[0].NumberScore);
            // The caller adds the player's own score to the list it gets; the leaderboard stays.
            first.Add(new LevelScore());
            Assert.Equal(10, model.GetFirst10Scores(3).Count);
        }

        [Fact]
        public void Tutorial_NeedFollowsTheStepOnShowAndLookupsFindTheLevel()
        {
            var model = new TutorialModel();
            // With no tutorial levels set, a lookup by number returns null.
            Assert.Null(model.GetTutorialLevel(1));

            model.TutorialLevels = new[]
            {
                new TutorialLevel { Id = 11, Number = 1, CategoryType = TutorialCategoryType.Hard },
                new TutorialLevel { Id = 12, Number = 4, CategoryType = TutorialCategoryType.Soft }
            };
            // GetTutorialLevel matches Number, not Id: number 1 gives the level with Id 11 and
            // number 2 matches none, while GetTutorialById matches Id 12 to the level numbered 4.
            Assert.Equal(11, model.GetTutorialLevel(1).Id);
            Assert.Null(model.GetTutorialLevel(2));
            Assert.Equal(4, model.GetTutorialById(12).Number);
            Assert.Single(model.GetTutorialLevelsByCategory(TutorialCategoryType.Hard));

            // The need check is true only while TypeTutorial equals the asked type, and
            // IsUITutorialEnabled follows it: true for POWER_UP_BUY, false again once set back to
            // NO_TYPE.
            Assert.False(model.IsNeedTutorialByType(TypeTutorial.POWER_UP_BUY));
            model.TypeTutorial = TypeTutorial.POWER_UP_BUY;
            Assert.True(model.IsNeedTutorialByType(TypeTutorial.POWER_UP_BUY));
            Assert.True(model.IsUITutorialEnabled);
            model.TypeTutorial = TypeTutorial.NO_TYPE;
            Assert.False(model.IsNeedTutorialByType(TypeTutorial.POWER_UP_BUY));
            Assert.False(model.IsUITutorialEnabled);
        }

        /// <summary>
        /// Builds a purchase with the given product id, resource type and target type, and an empty
        /// price.
        /// </summary>
        private static Purchase NewPurchase(string id, PurchaseTargetType targetType, VirtualResourceType type)
        {
            return new Purchase
            {
                TargetType = targetType,
                Product = new PurchaseProduct { Id = id, Resource = new VirtualResource { Type = type } },
                Price = new PurchasePrice()
            };
        }
    }
}
