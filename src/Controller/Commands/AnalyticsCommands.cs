/*
 * Decides when analytics events go to Adjust and DeltaDNA and sends them through the
 * AnalyticsService. The startup and login methods send their DeltaDNA events without the tracking
 * checks, and the login methods add an Adjust event only when the player's connection count for
 * that kind is exactly 1. Purchase logging is gated per service: IsAdjustTrack and IsDeltaDNATrack
 * check the service's platform configuration and whether the current player is a tester, and the
 * purchase checks also exclude test purchases unless the configuration allows them. Everything is
 * read through _appInject, so the base Initialize must have run first.
 */
using Modules.App.Controller.Commands.Base;
using Modules.App.Data.Purchases;
using Modules.App.Data.Settings;
using Modules.App.Data.Settings.Environment;
using Modules.App.Data.Users;

namespace Modules.App.Controller.Commands
{
    public class AnalyticsCommands : CommandsBase
    {
        public AnalyticsCommands()
        {
        }

        public void TrackInitialStart()
        {
            // Requires a current player, since its fields are read directly.
            var player = _appInject.PlayerModel.CurrentPlayer;
            var playerHashId = _appInject.PlayerModel.CurrentPlayer.Hash;
            var serverUserId = _appInject.ServerCommands.GetUserId();

            // Analytics id: the player's OriginalId when set, else the server user id when the
            // server has one, else the player's hash.
            string userId;
            if (string.IsNullOrEmpty(player.OriginalId))
            {
                userId = _appInject.ServerCommands.HasUserId() == false ? playerHashId : serverUserId.ToString();
            }
            else
            {
                userId = player.OriginalId;
            }

            // Example: hash "h1", no OriginalId and server id 42 give userId "42"; if the DeltaDNA
            // user id is still "h1", it matches the hash while userId does not, so the offline
            // connect event is logged.
            var isConnectionWithAnotherPlayer = DeltaDNA.DDNA.Instance.UserID == playerHashId && userId != playerHashId;

            // The new-player event is sent only when the service reports this id as new.
            if (_appInject.AnalyticsService.CheckNewUser(userId.ToString()))
            {
                _appInject.AnalyticsService.LogDDNANewPlayerEvent();
            }

            if(isConnectionWithAnotherPlayer)
            {
                _appInject.AnalyticsService.LogDDNAOfflineConnectEvent();
            }

            // These two events are sent on every call.
            _appInject.AnalyticsService.LogDDNAClientDeviceEvent();
            _appInject.AnalyticsService.LogDDNAGameStartedEvent();
        }

        public void TrackViberLogin()
        {
            var player = _appInject.PlayerModel.CurrentPlayer;

            _appInject.AnalyticsService.LogDDNASocialConnectToViber();

            if (player.isTester)
            {
                _appInject.AnalyticsService.LogDDNAIsTester();
            }

            // Later Viber logins send only the DeltaDNA events.
            if (player.NumberConnectViber == 1)
            {
                _appInject.AnalyticsService.LogAdjustEvent("ViberLogin");
            }
        }

        public void TrackGuestLogin()
        {
            var player = _appInject.PlayerModel.CurrentPlayer;

            _appInject.AnalyticsService.LogDDNASocialGuestConnect();

            if (player.isTester)
            {
                _appInject.AnalyticsService.LogDDNAIsTester();
            }

            if (player.NumberConnectGuest == 1)
            {
                _appInject.AnalyticsService.LogAdjustEvent("GuestLogin");
            }
        }

        /// <summary>
        /// True when Adjust tracking is on for this player and the purchase is either real or a
        /// test purchase the platform configuration allows.
        /// </summary>
        private bool IsAdjustTestPurchaseAvailable(bool isTestPurchase)
        {
            var appModel = _appInject.AppModel;
            var appSettings = appModel.Settings;
            var buildEnvironment = appSettings.BuildEnvironment;

            var adjustPlatformConfiguration = buildEnvironment.AdjustConfiguration.GetPlatformConfiguration();

            if(IsAdjustTrack())
            {
                if(isTestPurchase == false)
                {
                    return true;
                }
                else if(isTestPurchase && adjustPlatformConfiguration.AllowTrackTestPurchase)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsDeltaDNATestPurchaseAvailable(bool isTestPurchase)
        {
            var appModel = _appInject.AppModel;
            var appSettings = appModel.Settings;
            var buildEnvironment = appSettings.BuildEnvironment;

            var deltaPlatformConfiguration = buildEnvironment.DeltaConfiguration.GetPlatformConfiguration();
            // A missing DeltaDNA configuration means no purchase is logged.
            if(deltaPlatformConfiguration == null)
            {
                return false;
            }

            if(IsDeltaDNATrack())
            {
                if (isTestPurchase == false)
                {
                    return true;
                }
                else if (isTestPurchase && deltaPlatformConfiguration.AllowTrackTestPurchase)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false when the Adjust configuration is missing or disabled or there is no
        /// current player; testers are tracked only if AllowTrackTester is set, all other players
        /// always.
        /// </summary>
        public bool IsAdjustTrack()
        {
            var appModel = _appInject.AppModel;
            var appSettings = appModel.Settings;
            var buildEnvironment = appSettings.BuildEnvironment;

            var platformConfiguration = buildEnvironment.AdjustConfiguration.GetPlatformConfiguration();

            if(platformConfiguration == null || platformConfiguration.IsEnabled == false)
            {
                return false;
            }

            var player = _appInject.PlayerModel.CurrentPlayer;

            if(player == null)
            {
                return false;
            }


            if (player.isTester == true && platformConfiguration.AllowTrackTester)
            {
                return true;
            }
            else if (player.isTester == false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same rules as IsAdjustTrack, applied to the DeltaDNA configuration.
        /// </summary>
        public bool IsDeltaDNATrack()
        {
            var appModel = _appInject.AppModel;
            var appSettings = appModel.Settings;
            var buildEnvironment = appSettings.BuildEnvironment;

            var platformConfiguration = buildEnvironment.DeltaConfiguration.GetPlatformConfiguration();

            if (platformConfiguration == null || platformConfiguration.IsEnabled == false)
            {
                return false;
            }

            var player = _appInject.PlayerModel.CurrentPlayer;

            if (player == null)
            {
                return false;
            }

            if (player.isTester == true && platformConfiguration.AllowTrackTester)
            {
                return true;
            }
            else if (player.isTester == false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each service decides on its own, so a purchase can reach one, both or neither.
        /// </summary>
        public void LogPurchase(bool isTest, Purchase purchase)
        {
            LogAdjustPurchase(isTest, purchase);
            LogDeltaDNAPurchase(isTest, purchase);
        }

        private void LogAdjustPurchase(bool isTest, Purchase purchase)
        {
            if(IsAdjustTestPurchaseAvailable(isTest))
            {
                _appInject.AnalyticsService.LogAdjustPurchase(purchase);
            }
        }

        private void LogDeltaDNAPurchase(bool isTest, Purchase purchase)
        {
            if(IsDeltaDNATestPurchaseAvailable(isTest))
            {
                _appInject.AnalyticsService.LogDeltaDNAPurchase(purchase);
            }
        }
    }
}
