/*
 * Turns game actions into analytics records for two backends: Adjust events go through an
 * AdjustService and DeltaDNA events through a DeltaDNAService, both created by the three-argument
 * Initialize. Most log methods first ask _appInject.AnalyticsCommands whether the matching backend
 * is enabled and return without doing anything when it is not. The DeltaDNA methods then read
 * player, in-game, level or network state from _appInject, pack it into a GameEvent or Transaction
 * with AddParam, and hand it to DeltaDNAService.LogEvent, which records it on the DDNA singleton.
 * Recorded events are sent on the background upload interval set in DeltaDNAService, or when
 * TryUploadEvents asks for an upload. The two backend fields stay null until Initialize runs, so
 * every call that reaches them must come after it.
 */
using System;
using System.Collections.Generic;
using Modules.App.Data.RateUs;
using Modules.App.Data.Settings.Configuration.Client;
using Modules.App.Data.Settings.Configuration.Tracking.Adjust;
using Modules.App.Data.Settings.Configuration.Tracking.Delta;
using Modules.App.Data.Users;
using Modules.App.Services.Base;
using Modules.App.Services.State.Types;
using UnityEngine;
using Modules.App.Services.Analytics;
using DeltaDNA;

namespace Modules.App.Services.Analytics
{
    public class AnalyticsService : ServiceBase
    {
//-----------------------------------------------------------------
//                          Const
//-----------------------------------------------------------------
        #region Const
        
        public const string AdjustViberLogin = "ViberLogin";
        /// <summary>
        /// Adjust event names passed to AdjustService.LogEvent or LogPurchase; callers may pass
        /// these directly to LogAdjustEvent.
        /// </summary>
        public const string AdjustGuestLogin = "GuestLogin";
        public const string AdjustInviteSent = "InviteSent";
        /// <summary>
        /// FirstPurchaseMade is logged in addition to PurchaseMade, never instead of it; see
        /// LogAdjustPurchase.
        /// </summary>
        public const string AdjustFirstPurchaseMade = "FirstPurchaseMade";
        public const string AdjustPurchaseMade = "PurchaseMade";
        /// <summary>
        /// The two level events are the only ones LogAdjustLevelCompleted can emit; every other
        /// level number produces nothing.
        /// </summary>
        public const string AdjustLevel3Completed = "Level3Completed";
        public const string AdjustLevel10Completed = "Level10Completed";

        /// <summary>
        /// DeltaDNA event names used as the GameEvent name. Several methods compare the caller's
        /// eventType against these exact values to decide which extra parameters to add, so callers
        /// must pass the constants rather than their own strings.
        /// </summary>
        public const string DeltaDNANewPlayer = "newPlayer";
        public const string DeltaDNAGameStarted = "gameStarted";
        public const string DeltaDNAPurchaseMade = "transaction";
        public const string DeltaDNAMissionStarted = "missionStarted";
        /// <summary>
        /// LogDDNAMissionsEvents adds star and move data only for missionCompleted, and a progress
        /// value only for missionFailed and missionAbandoned; missionStarted gets just the common
        /// fields.
        /// </summary>
        public const string DeltaDNAMissionCompleted = "missionCompleted";
        public const string DeltaDNAMissionFailed = "missionFailed";
        public const string DeltaDNAMissionAbandoned = "missionAbandoned";
        public const string DeltaDNASocialConnect = "socialConnect";
        public const string DeltaDNAInviteSent = "inviteSent";
        public const string DeltaDNALoadStarted = "loadStarted";
        public const string DeltaDNAClientDevice = "clientDevice";
        public const string DeltaDNATutorialStep = "tutorialStep";
        public const string DeltaDNATutorialCompleted = "tutorialCompleted";

        /// <summary>
        /// Event names for boosters, gifts, requests, posts and UI; LogDDNAGiftsEvent adds the
        /// recipient or sender only when given giftSent or giftReceived.
        /// </summary>
        public const string DeltaDNABoosterUsed = "boosterUsed";
        public const string DeltaDNAGiftSent = "giftSent";
        public const string DeltaDNAGiftReceived = "giftReceived";
        public const string DeltaDNARequestSent = "requestSent";
        public const string DeltaDNARequestReceived = "requestReceived";
        public const string DeltaDNAPostSent = "postSent";
        public const string DeltaDNANotificationOpened = "notificationOpened";
        public const string DeltaDNAStoreAction = "storeAction";
        public const string DeltaDNAUiInteraction = "uiInteraction";
        public const string DeltaDNAIsTester = "isTester";

        /// <summary>
        /// Event names specific to this game's flows, each with its own logging method below.
        /// </summary>
        public const string DeltaDNAOfflineConnect = "offlineConnect";
        public const string DeltaDNASocialConnectFail = "socialConnectFail";
        public const string DeltaDNASocialGuestConnect = "socialGuestConnect";
        public const string DeltaDNARateUsAction = "rateUsAction";
        public const string DeltaDNARateUsPopupShow = "uiRateUsPopupShow";
        public const string DeltaDNAMapLobby = "mapLobby";
        
        #endregion
        
        
//-----------------------------------------------------------------
//                          Vars 
//-----------------------------------------------------------------
        #region Vars
        
        private AdjustService _adjustService;
        /// <summary>
        /// Created and started in Initialize; null before that, so any DeltaDNA call made earlier
        /// throws.
        /// </summary>
        private DeltaDNAService _deltaDNAService;
        
        #endregion

        
        
//-----------------------------------------------------------------
//                      Public Methods
//----------------------------------------------------------------- 
        #region Public Methods

        public AnalyticsService()
        {
        }

        /// <summary>
        /// Asks DDNA to send whatever it has recorded right away instead of waiting for the
        /// background interval; it does not check the tracking flag.
        /// </summary>
        public void TryUploadEvents()
        {
            _deltaDNAService.TryUploadEvents();
        }

        /// <summary>
        /// The base Initialize runs first so the service is set up before the two backends are
        /// created. Each backend is built fresh and initialized with its own configuration; calling
        /// this again replaces both instances.
        /// </summary>
        public void Initialize(ClientConfiguration clientConfiguration, AdjustConfiguration adjustConfiguration, DeltaDNAConfiguration deltaConfiguration)
        {
            Initialize();

            _adjustService = new AdjustService();
            _adjustService.Initialize(adjustConfiguration);


            _deltaDNAService = new DeltaDNAService();
            _deltaDNAService.Initialize(clientConfiguration, deltaConfiguration);

        }

        /// <summary>
        /// Sends an arbitrary Adjust event name, normally one of the Adjust constants, only when
        /// Adjust tracking is on.
        /// </summary>
        public void LogAdjustEvent(string eventType)
        {
            if (_appInject.AnalyticsCommands.IsAdjustTrack())
            {
                _adjustService.LogEvent(eventType);
            }
        }
        /// <summary>
        /// Maps a completed level number onto a fixed Adjust event. Example: levelNumber 3 logs
        /// Level3Completed, 10 logs Level10Completed, and 5 matches no case and logs nothing.
        /// </summary>
        public void LogAdjustLevelCompleted(int levelNumber)
        {
            if (_appInject.AnalyticsCommands.IsAdjustTrack())
            {
                switch (levelNumber)
                {
                    case 3:
                        _adjustService.LogEvent(AdjustLevel3Completed);
                        break;
                    case 10:
                        _adjustService.LogEvent(AdjustLevel10Completed);
                        break;
                }

            }
        }
        /// <summary>
        /// Logs Adjust purchase events with the price amount and currency code taken from the
        /// purchase. It reads the player's numberInApps counter to decide whether this is the first
        /// purchase.
        /// </summary>
        public void LogAdjustPurchase(Data.Purchases.Purchase purchase)
        {
            var price = purchase.Price;
            var numberInApps = _appInject.PlayerModel.CurrentPlayer.numberInApps;
            // Example: numberInApps 0 or 1 sends FirstPurchaseMade and then PurchaseMade (two
            // events); 2 or more sends only PurchaseMade.
            if (numberInApps <= 1)
            {
                _adjustService.LogPurchase(AdjustFirstPurchaseMade, price.Price, price.Code);
            }
            _adjustService.LogPurchase(AdjustPurchaseMade, price.Price, price.Code);
        }
        /// <summary>
        /// Delegates straight to AdjustService; nothing here checks the tracking flag.
        /// </summary>
        public void OpenAdjustRedirectURL()
        {
            _adjustService.OpenRedirectURL();
        }
        
        /// <summary>
        /// Generic entry point: extraData keys and values become event parameters one by one in
        /// DeltaDNAService; a null dictionary gives an event with only its name.
        /// </summary>
        public void LogDeltaDNAEvent(string eventType, Dictionary<string, System.Object> extraData = null)
        {
            if (_appInject.AnalyticsCommands.IsDeltaDNATrack())
            {
                _deltaDNAService.LogEvent(eventType, extraData);
            }
        }
        /// <summary>
        /// Records an event the caller has already built, gated by the DeltaDNA tracking flag.
        /// </summary>
        public void LogDeltaDNAEvent(GameEvent gameEvent)
        {
            if (_appInject.AnalyticsCommands.IsDeltaDNATrack())
            {
                _deltaDNAService.LogEvent(gameEvent);
            }
        }
        
        
        
        /// <summary>
        /// Tags the event with the current player's Hash as the connected user id.
        /// </summary>
        public void LogDDNAOfflineConnectEvent()
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            Player player = _appInject.PlayerModel.CurrentPlayer;

            GameEvent gameEvent = new GameEvent(DeltaDNAOfflineConnect);
            gameEvent.AddParam("connectedUserID", player.Hash);
            _deltaDNAService.LogEvent(gameEvent);
        }
        /// <summary>
        /// Reports the player's country, falling back to the device language when the player has
        /// none. isCountryFromLocale is 1 when the fallback was used and 0 when the stored country
        /// code was sent, so the two cases stay distinguishable.
        /// </summary>
        public void LogDDNANewPlayerEvent()
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            Player player = _appInject.PlayerModel.CurrentPlayer;
            string userCountry;
            int isCountryFromLocale;
            // Example: CountryCode null or "" with LanguageCode "en" sends userCountry "EN" and
            // isCountryFromLocale 1; CountryCode "DE" sends "DE" and 0.
            if (string.IsNullOrEmpty(player.CountryCode))
            {
                userCountry = ClientInfo.LanguageCode.ToUpper();
                isCountryFromLocale = 1;
            }
            else
            {
                userCountry = player.CountryCode;
                isCountryFromLocale = 0;
            }

            // ipAddress comes from the network service's local address property.
            GameEvent gameEvent = new GameEvent(DeltaDNANewPlayer)
                .AddParam("ipAddress", _appInject.NetworkService.LocalIPAdress)
                .AddParam("userCountry", userCountry)
                .AddParam("isCountryFromLocale", isCountryFromLocale);
            _deltaDNAService.LogEvent(gameEvent);
        }
        /// <summary>
        /// clientVersion is read from DDNA, where DeltaDNAService.Initialize stored the full client
        /// version, so this must run after Initialize.
        /// </summary>
        public void LogDDNAGameStartedEvent()
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            var gameEvent = new GameEvent(DeltaDNAGameStarted)
                .AddParam("clientVersion", DDNA.Instance.ClientVersion)
                .AddParam("userLocale", ClientInfo.Locale);
            // The push token and Android registration id are optional; each is added only when
            // DDNA holds a non-empty value, so the event omits absent ones instead of sending
            // empty strings.
            if (!string.IsNullOrEmpty(DDNA.Instance.PushNotificationToken))
            {
                gameEvent.AddParam("pushNotificationToken", DDNA.Instance.PushNotificationToken);
            }
            if (!string.IsNullOrEmpty(DDNA.Instance.AndroidRegistrationID))
            {
                gameEvent.AddParam("androidRegistrationID", DDNA.Instance.AndroidRegistrationID);
            }
            _deltaDNAService.LogEvent(gameEvent);
        }
        
        public void LogDDNASocialConnectFail()
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            var gameEvent = new GameEvent(DeltaDNASocialConnectFail);
            _deltaDNAService.LogEvent(gameEvent);
        }
        
        public void LogDDNASocialGuestConnect()
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            var gameEvent = new GameEvent(DeltaDNASocialGuestConnect);
            _deltaDNAService.LogEvent(gameEvent);
        }

        /// <summary>
        /// rateusAction is the enum member name of the choice, via ToString.
        /// </summary>
        public void LogDDNAPopupRateUsAction(RateUsChoice rateUsChoice)
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;

            GameEvent gameEvent = new GameEvent(DeltaDNARateUsAction)
                .AddParam("rateusAction", rateUsChoice.ToString());
            _deltaDNAService.LogEvent(gameEvent);
        }

        public void LogDDNAPopupRateUsShow()
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            GameEvent gameEvent = new GameEvent(DeltaDNARateUsPopupShow);
            _deltaDNAService.LogEvent(gameEvent);
        }

        /// <summary>
        /// playerSource is the name of the state the player came from, via ToString on the
        /// StateType.
        /// </summary>
        public void LogDDNAMapLobby(StateType fromState)
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            GameEvent gameEvent = new GameEvent(DeltaDNAMapLobby)
                .AddParam("playerSource", fromState.ToString());
            _deltaDNAService.LogEvent(gameEvent);
        }
        
        /// <summary>
        /// Gathers device details from ClientInfo together with the current average frame rate and
        /// sends them as one clientDevice event.
        /// </summary>
        public void LogDDNAClientDeviceEvent()
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;

            
            // Frame rate comes from the AFPSCounter singleton; its fpsCounter must exist when this
            // runs.
            var fpsCounterManager = CodeStage.AdvancedFPSCounter.AFPSCounter.Instance.fpsCounter;
            
            GameEvent gameEvent = new GameEvent(DeltaDNAClientDevice)
                .AddParam("deviceName", ClientInfo.DeviceName)
                .AddParam("deviceType", ClientInfo.DeviceType)
                .AddParam("hardwareVersion", ClientInfo.DeviceModel)
                .AddParam("operatingSystem", ClientInfo.OperatingSystem)
                .AddParam("operatingSystemVersion", ClientInfo.OperatingSystemVersion)
                .AddParam("timezoneOffset", ClientInfo.TimezoneOffset)
                .AddParam("userLanguage", ClientInfo.LanguageCode)
                .AddParam("fps", fpsCounterManager.LastAverageValue)
                ;
            _deltaDNAService.LogEvent(gameEvent);
        }
        
        /// <summary>
        /// Builds a loadStep label from the step's numeric value, its name and an optional detail;
        /// loadType is always "NORMAL".
        /// </summary>
        public void LogDDNALoadStartedEvent(LoadingStepType stepType, string specification = null)
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;

            string step;
            // Example: a step whose enum value is 2 and name is Name gives "2 - Name" with no
            // specification, or "2 - Name (extra)" when specification is "extra"; an empty
            // specification counts as none.
            if (string.IsNullOrEmpty(specification))
            {
                step = $"{(int) stepType} - {stepType}";
            }
            else
            {
                step = $"{(int) stepType} - {stepType} ({specification})";
            }

            GameEvent gameEvent = new GameEvent(DeltaDNALoadStarted)
                .AddParam("ipAddress", _appInject.NetworkService.LocalIPAdress)
                .AddParam("loadStep", step)
                .AddParam("loadType", "NORMAL");
            _deltaDNAService.LogEvent(gameEvent);
        }
        
        
        /// <summary>
        /// Records a purchase as a DeltaDNA Transaction. The branch depends on whether it was paid
        /// in real money or in an in-game resource, and the current state decides which mission is
        /// reported. It does not check the tracking flag.
        /// </summary>
        public void LogDeltaDNAPurchase(Data.Purchases.Purchase purchase)
        {
            var player = _appInject.PlayerModel.CurrentPlayer;
            var stateType = _appInject.StateManager.CurrentState.StateType;
            
            var product = purchase.Product;
            var price = purchase.Price;
            Transaction gameEvent;
            // Cash price: a "PURCHASE" where the player receives virtual currency named after the
            // product type and pays real currency.
            if (price.Type == Data.Resources.VirtualResourceType.Cash)
            {
                var priceCurrency = price.Code;
                var priceAmount = (decimal)price.Price;
                // Product.ConvertCurrency, from the DeltaDNA library, turns the decimal price and
                // currency code into the integer amount that SetRealCurrency takes.
                var amount = Product.ConvertCurrency(priceCurrency, priceAmount);
                
                gameEvent = new Transaction(product.Id, "PURCHASE",
                    new Product().AddVirtualCurrency(product.Type.ToString(), product.Type.ToString(), (int) product.Amount),
                    new Product().SetRealCurrency(priceCurrency, amount));
            }
            else
            {
                // Non-cash price: a "TRADE" where the player receives an item named after the
                // product type and pays virtual currency named after the price's resource type.
                // Both amounts are cast to int, so fractional amounts are truncated, e.g. 2.9
                // becomes 2.
                gameEvent = new Transaction(product.Id, "TRADE",
                    new Product().AddItem(product.Type.ToString(), product.Type.ToString(), (int) product.Amount),
                    new Product().AddVirtualCurrency(price.Type.ToString(), price.Type.ToString(), (int) price.Price));
            }

            gameEvent.AddParam("userLevel", player.LastUnlockedLevel);
            // Inside a level the level being played is reported; from any other state the last
            // unlocked level stands in for it.
            gameEvent.AddParam("lastPlayedMission", stateType != StateType.InGame 
                ? player.LastUnlockedLevel 
                : _appInject.InGameModel.LevelNumber);

            _deltaDNAService.LogEvent(gameEvent);
        }
        
        /// <summary>
        /// Sends a mission event with the player's balances and the current level's target and
        /// timing. eventType chooses which result fields are added.
        /// </summary>
        public void LogDDNAMissionsEvents(string eventType, int numberLevel)
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            var player = _appInject.PlayerModel.CurrentPlayer;
            var level = _appInject.LevelModel.GetLevel(numberLevel);
            var levelTarget = _appInject.InGameModel.LevelTarget;
            
            // If the level model has no level for numberLevel, nothing is logged at all.
            if (level != null)
            {
                GameEvent gameEvent = new GameEvent(eventType);
                gameEvent.AddParam("userLevel", player.LastUnlockedLevel);
                gameEvent.AddParam("missionName", numberLevel.ToString());
                gameEvent.AddParam("missionID", numberLevel.ToString());
                gameEvent.AddParam("goldBalance", player.Coins);
                gameEvent.AddParam("livesBalance", player.Lifes);
                gameEvent.AddParam("missionType", levelTarget.type.ToString());
                gameEvent.AddParam("missionLoadTime", _appInject.InGameModel.LevelLoadingTime);
                gameEvent.AddParam("isTutorial", _appInject.InGameModel.WasTutorial);
                
                // Completion adds the star count from the level's result and the moves left;
                // failure or abandonment instead adds the target's progress from
                // calculateProgress. Any other event name gets only the common fields above.
                if (eventType == DeltaDNAMissionCompleted)
                {
                    gameEvent.AddParam("awardLevel", level.Result.AmountStars);
                    gameEvent.AddParam("movesRemaining", _appInject.InGameModel.RemainingMoves);
                }
                else if (eventType == DeltaDNAMissionFailed || eventType == DeltaDNAMissionAbandoned)
                {
                    gameEvent.AddParam("incompleteTasks", levelTarget.calculateProgress());
                }
                
                _deltaDNAService.LogEvent(gameEvent);
            }
        }
        
        /// <summary>
        /// tutorialType and tutorialNumber both come from the level currently loaded in the in-game
        /// model, not from a parameter.
        /// </summary>
        public void LogDDNATutorialEvents(string eventType, int tutrialStep = -1)
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            
            var player = _appInject.PlayerModel.CurrentPlayer;
            var levelNumber = _appInject.InGameModel.LevelNumber;
            
            GameEvent gameEvent = new GameEvent(eventType)
                .AddParam("userLevel", player.LastUnlockedLevel)
                .AddParam("tutorialType", _appInject.TutorialCommands.GetTutorialLevelCategory(levelNumber))
                .AddParam("tutorialNumber", levelNumber);
            // The default of -1 marks "no step": 0 and above are sent as tutorialStepNumber, any
            // negative value leaves it out.
            if (tutrialStep >= 0)
            {
                gameEvent.AddParam("tutorialStepNumber", tutrialStep);    
            }
            _deltaDNAService.LogEvent(gameEvent);
        }
        
        /// <summary>
        /// itemName is the power-up enum name; missionID is the current level number as a string.
        /// </summary>
        public void LogDDNABoosterUsedEvent(Modules.App.Data.Powerups.PowerUpType power)
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            var player = _appInject.PlayerModel.CurrentPlayer;
            
            GameEvent gameEvent = new GameEvent(DeltaDNABoosterUsed)
                .AddParam("userLevel", player.LastUnlockedLevel)
                .AddParam("missionID", _appInject.InGameModel.LevelNumber.ToString())
                .AddParam("itemName", power.ToString());
            _deltaDNAService.LogEvent(gameEvent);
        }

        /// <summary>
        /// Sends the player's social id as socID and the server-side user id as connectedUserID.
        /// CheckNewUser is given the player's OriginalId first.
        /// </summary>
        public void LogDDNASocialConnectToViber()
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;

            var player = _appInject.PlayerModel.CurrentPlayer;
            
            var userId = _appInject.ServerCommands.GetUserId();
            var originalId = player.OriginalId;
            CheckNewUser(originalId);
            
            GameEvent gameEvent = new GameEvent(DeltaDNASocialConnect)
                .AddParam("socialPlatform", "VIBER")
                .AddParam("socID", player.UserId)
                .AddParam("connectedUserID", userId.ToString());
            _deltaDNAService.LogEvent(gameEvent);
        }
        
        public void LogDDNAIsTester()
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            GameEvent gameEvent = new GameEvent(DeltaDNAIsTester);
            _deltaDNAService.LogEvent(gameEvent);
        }
        
        /// <summary>
        /// A gift carries a single reward resource, logged as one item of type "gift" named after
        /// the resource type.
        /// </summary>
        public void LogDDNAGiftsEvent(string eventType, Modules.App.Data.Gifts.Gift gift)
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            
                // Gift reward only one Resource
            var resource = gift.Reward.Resource;

            string name = resource.Type.ToString();
            string type = "gift";
            // Amount is cast to int, so any fractional part is dropped.
            int quantity = (int)resource.Amount;
        
            var product = new Product();
            product.AddItem(name, type, quantity);
            
            // Example: a resource of type Coins gives giftName "gift: Coins" and giftProducts
            // holding that one item, in DeltaDNA's product dictionary form.
            var dictionaryProduct = new Dictionary<string, object>
            {
                { "giftName", $"{type}: {name}" },
                { "giftProducts", product.AsDictionary() }
            };
            
            var gameEvent = new GameEvent(eventType)
                .AddParam("gift", dictionaryProduct);
            // Only the two gift constants add a counterpart: giftSent adds recipientID,
            // giftReceived adds senderID with giftAccepted true. Any other eventType sends just
            // the gift data.
            if (eventType == DeltaDNAGiftSent)
            {
                gameEvent.AddParam("recipientID", gift.Friend.UserId);
            }
            else if (eventType == DeltaDNAGiftReceived)
            {
                gameEvent.AddParam("senderID", gift.Friend.UserId);
                gameEvent.AddParam("giftAccepted", true);
            }
            _deltaDNAService.LogEvent(gameEvent);
        }
        
        /// <summary>
        /// Logs an invite to one friend as a recipients list containing a single entry.
        /// </summary>
        public void LogDDNAInviteSent(Friend friend)
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;

            // A null or empty friend id is sent as string.Empty, so recipientID always holds a
            // string.
            var id = !String.IsNullOrEmpty(friend.UserId) ? friend.UserId : string.Empty;

            GameEvent gameEvent = new GameEvent(DeltaDNAInviteSent)
                .AddParam("inviteType", "Viber")
                .AddParam("uniqueTracking", "NONE")
                .AddParam("recipients", new List<Dictionary<string, object>>()
                {
                    new Dictionary<string, object>()
                    {
                        {"recipientID", id}
                    }
                });
            
            _deltaDNAService.LogEvent(gameEvent);
        }
        
        /// <summary>
        /// requestObject is the enum name of the requested resource type.
        /// </summary>
        public void LogDDNARequestSent(Modules.App.Data.Resources.VirtualResourceType requestedResourceType)
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            GameEvent gameEvent = new GameEvent(DeltaDNARequestSent)
                .AddParam("requestObject", requestedResourceType.ToString());
            _deltaDNAService.LogEvent(gameEvent);
        }
        
        public void LogDDNAPostSent(PostObjectsTypes postObject)
        {
            if (!_appInject.AnalyticsCommands.IsDeltaDNATrack())
                return;
            
            GameEvent gameEvent = new GameEvent(DeltaDNAPostSent)
                .AddParam("postObject", postObject.ToString());
            // Only a Brag post adds missionID, taken from the level currently loaded in the
            // in-game model.
            if (postObject == PostObjectsTypes.Brag)
            {
                gameEvent.AddParam("missionID", _appInject.InGameModel.LevelNumber.ToString());
            }
            _deltaDNAService.LogEvent(gameEvent);

        }
        
        /// <summary>
        /// Passes through to DeltaDNAService, which asks DDNA directly; no tracking flag is
        /// checked.
        /// </summary>
        public bool CheckNewUser(string userID)
        {
            return _deltaDNAService.CheckNewUser(userID);
        }
        
        
        #endregion
       				
//-----------------------------------------------------------------
//                      Private Methods
//----------------------------------------------------------------- 	
        #region Private Methods
        	
        #endregion
    }
}
