/*
 * Holds the app-wide signals that other parts of the program subscribe to and dispatch through,
 * one public field per event with its payload types. Initialize creates every signal, sets the
 * base class's initialized flag and then raises the base Initialized event, so code waiting on
 * that event finds all fields ready. Release removes each signal's listeners and sets its field to
 * null. Fields are null before Initialize and after Release, so subscribing and dispatching must
 * happen in between.
 */
using Common.Tools.Signal.Impl;

using Modules.App.Context.Scope.Base;
using Modules.App.Data.Powerups;
using Modules.App.Data.Purchases;
using Modules.App.Data.Rewards;
using Modules.App.Data.Users;
using Modules.App.Services.Store;
using Modules.App.Services.Viber.Type;
using Modules.App.View.UI.Panels.PopupsPanels.Tutorial;

using UnityEngine;

namespace Modules.App.Context.Scope
{
    public class AppSignalScope : AppScopeBase
    {
        /// <summary>
        /// Outcome of a purchase: the Purchase alone on success, or the Purchase together with a
        /// PurchaseFailTypes value on failure.
        /// </summary>
        public Signal<Purchase> PurchaseSuccessSignal;
        public Signal<Purchase, PurchaseFailTypes> PurchaseFailedSignal;

        /// <summary>
        /// Both reward signals carry only the Reward, so listeners tell success from failure by
        /// which signal fired.
        /// </summary>
        public Signal<Reward> RewardSuccessSignal;
        public Signal<Reward> RewardFailedSignal;

        /// <summary>
        /// The player counter signals each carry one int; the powerup signals pair a PowerUpType
        /// with an int count or with a bool allowed flag.
        /// </summary>
        public Signal<int> PlayerLifesChangedSignal;
        public Signal<int> PlayerCoinsChangedSignal;
        public Signal<int> PlayerSocialPointsChangedSignal;
        public Signal<PowerUpType, int> PlayerPowerupsChangedSignal;
        public Signal<PowerUpType, bool> PlayerPowerupsAllowedSignal;

        /// <summary>
        /// Parameterless, so listeners receive no data with it.
        /// </summary>
        public Signal PlayerUpdateLevelsSignal;

        /// <summary>
        /// The two audio settings signals carry a bool, while the camera setting below carries a
        /// float.
        /// </summary>
        public Signal<bool> PlayerSfxSettingsChangedSignal;
        public Signal<bool> PlayerMusicSettingsChangedSignal;

        public Signal<float> PlayerCameraSettingsChangedSignal;

        /// <summary>
        /// Both connection signals here carry no data; a Viber connection result arrives separately
        /// as a ResultConnection on ViberConnectSuccessSignal.
        /// </summary>
        public Signal ConnectToViberSignal;
        public Signal ConnectAsGuestSignal;

        public Signal<ResultConnection> ViberConnectSuccessSignal;

        public Signal ViberDownloadDataCompletedSignal;

        public Signal<User> FriendAvatarUpdateSignal;

        public Signal UITutorialStartedSignal;
        public Signal UITutorialEndedSignal;

        /// <summary>
        /// Arguments in order are a float, an ArrowPositioningType, a RectTransform and a float;
        /// dispatchers and listeners must agree on which float is which, since both share one type.
        /// </summary>
        public Signal<float, ArrowPositioningType, RectTransform, float> UITutorialPositioningArrowSignal;
        public Signal UITutorialHideArrowSignal;

        public Signal CharacterPowerUpAnimationStartedSignal;

        public Signal UIPurchaseMoves;

        /// <summary>
        /// Pairs a bool with the Reward it refers to.
        /// </summary>
        public Signal<bool, Reward> PlayerRewardCheckedSignal;
        public Signal<bool> RateUsCheckedSignal;

        public Signal<bool> ApplicationPauseSignal;

        /// <summary>
        /// Carries a long value received from the server.
        /// </summary>
        public Signal<long> CurrentTTimeFromServerSignal; 

        public Signal ExternalPurchasesListLoaded;

        public Signal BackButtonPressedSignal;

        /// <summary>
        /// CheckConnectionSignal has no payload, while the two connection signals after it each
        /// carry a bool.
        /// </summary>
        public Signal CheckConnectionSignal;
        public Signal<bool> ConnectionCheckedSignal;
        public Signal<bool> ConnectionStateChangedSignal;

        public Signal OfflinePlayerAuthorizationSignal;

        public Signal LoadingStatusChangedSignal;

        /// <summary>
        /// Only hands the context to the base; every signal field stays null until Initialize runs.
        /// </summary>
        public AppSignalScope(AppContext appContext) : base(appContext)
        {
        }

        public override void Initialize()
        {
            // Each field gets a fresh signal with no listeners, so calling Initialize a second
            // time would leave earlier subscribers attached to the replaced instances.
            PurchaseSuccessSignal = new Signal<Purchase>();
            PurchaseFailedSignal = new Signal<Purchase, PurchaseFailTypes>();

            RewardSuccessSignal = new Signal<Reward>();
            RewardFailedSignal = new Signal<Reward>();

            PlayerLifesChangedSignal = new Signal<int>();
            PlayerCoinsChangedSignal = new Signal<int>();
            PlayerSocialPointsChangedSignal = new Signal<int>();
            PlayerPowerupsChangedSignal = new Signal<PowerUpType, int>();
            PlayerPowerupsAllowedSignal = new Signal<PowerUpType, bool>();

            PlayerUpdateLevelsSignal = new Signal();

            PlayerSfxSettingsChangedSignal = new Signal<bool>();
            PlayerMusicSettingsChangedSignal = new Signal<bool>();

            PlayerCameraSettingsChangedSignal = new Signal<float>();
            
            CharacterPowerUpAnimationStartedSignal = new Signal();

            ConnectToViberSignal = new Signal();
            ConnectAsGuestSignal = new Signal();
            ViberConnectSuccessSignal = new Signal<ResultConnection>();
            ViberDownloadDataCompletedSignal = new Signal();

            FriendAvatarUpdateSignal = new Signal<User>();

            UITutorialStartedSignal = new Signal();
            UITutorialEndedSignal = new Signal();

            UITutorialPositioningArrowSignal = new Signal<float, ArrowPositioningType, RectTransform, float>();
            UITutorialHideArrowSignal = new Signal();

            UIPurchaseMoves = new Signal();

            PlayerRewardCheckedSignal = new Signal<bool, Reward>();
            RateUsCheckedSignal = new Signal<bool>();

            ApplicationPauseSignal = new Signal<bool>();

            CurrentTTimeFromServerSignal = new Signal<long>();

            BackButtonPressedSignal = new Signal();
            
            ExternalPurchasesListLoaded = new Signal();

            CheckConnectionSignal = new Signal();
            ConnectionCheckedSignal = new Signal<bool>();
            ConnectionStateChangedSignal = new Signal<bool>();

            OfflinePlayerAuthorizationSignal = new Signal();
            
            LoadingStatusChangedSignal = new Signal();

            // The flag is set before OnInitialized so handlers of the Initialized event already
            // see IsInitialized as true.
            _isInitialized = true;
            OnInitialized();
        }

        public override void Release()
        {
            // Listeners are removed before the reference is dropped, so subscriber delegates are
            // released even if another object still holds this signal instance. Every field is
            // dereferenced here, so Release requires a prior Initialize.
            PurchaseSuccessSignal.RemoveAllListeners();
            PurchaseSuccessSignal = null;

            PurchaseFailedSignal.RemoveAllListeners();
            PurchaseFailedSignal = null;

            RewardSuccessSignal.RemoveAllListeners();
            RewardSuccessSignal = null;

            RewardFailedSignal.RemoveAllListeners();
            RewardFailedSignal = null;

            PlayerLifesChangedSignal.RemoveAllListeners();
            PlayerLifesChangedSignal = null;

            PlayerCoinsChangedSignal.RemoveAllListeners();
            PlayerCoinsChangedSignal = null;

            PlayerSocialPointsChangedSignal.RemoveAllListeners();
            PlayerSocialPointsChangedSignal = null;

            PlayerPowerupsChangedSignal.RemoveAllListeners();
            PlayerPowerupsChangedSignal = null;

            PlayerPowerupsAllowedSignal.RemoveAllListeners();
            PlayerPowerupsAllowedSignal = null;

            PlayerUpdateLevelsSignal.RemoveAllListeners();
            PlayerUpdateLevelsSignal = null;

            PlayerSfxSettingsChangedSignal.RemoveAllListeners();
            PlayerSfxSettingsChangedSignal = null;

            PlayerMusicSettingsChangedSignal.RemoveAllListeners();
            PlayerMusicSettingsChangedSignal = null;

            PlayerCameraSettingsChangedSignal.RemoveAllListeners();
            PlayerCameraSettingsChangedSignal = null;
            
            ConnectToViberSignal.RemoveAllListeners();
            ConnectToViberSignal = null;

            ConnectAsGuestSignal.RemoveAllListeners();
            ConnectAsGuestSignal = null;

            ViberConnectSuccessSignal.RemoveAllListeners();
            ViberConnectSuccessSignal = null;

            ViberDownloadDataCompletedSignal.RemoveAllListeners();
            ViberDownloadDataCompletedSignal = null;

            FriendAvatarUpdateSignal.RemoveAllListeners();
            FriendAvatarUpdateSignal = null;

            UITutorialStartedSignal.RemoveAllListeners();
            UITutorialStartedSignal = null;

            UITutorialEndedSignal.RemoveAllListeners();
            UITutorialEndedSignal = null;

            UITutorialPositioningArrowSignal.RemoveAllListeners();
            UITutorialPositioningArrowSignal = null;

            UITutorialHideArrowSignal.RemoveAllListeners();
            UITutorialHideArrowSignal = null;

            UIPurchaseMoves.RemoveAllListeners();
            UIPurchaseMoves = null;

            PlayerRewardCheckedSignal.RemoveAllListeners();
            PlayerRewardCheckedSignal = null;

            RateUsCheckedSignal.RemoveAllListeners();
            RateUsCheckedSignal = null;

            ApplicationPauseSignal.RemoveAllListeners();
            ApplicationPauseSignal = null;

            CurrentTTimeFromServerSignal.RemoveAllListeners();
            CurrentTTimeFromServerSignal = null;

            // The order of the release pairs does not matter, since each signal is cleared on its
            // own.
            CharacterPowerUpAnimationStartedSignal.RemoveAllListeners();
            CharacterPowerUpAnimationStartedSignal = null;

            BackButtonPressedSignal.RemoveAllListeners();
            BackButtonPressedSignal = null;

            ExternalPurchasesListLoaded.RemoveAllListeners();
            ExternalPurchasesListLoaded = null;

            CheckConnectionSignal.RemoveAllListeners();
            CheckConnectionSignal = null;

            ConnectionCheckedSignal.RemoveAllListeners();
            ConnectionCheckedSignal = null;

            ConnectionStateChangedSignal.RemoveAllListeners();
            ConnectionStateChangedSignal = null;

            OfflinePlayerAuthorizationSignal.RemoveAllListeners();
            OfflinePlayerAuthorizationSignal = null;

            LoadingStatusChangedSignal.RemoveAllListeners();
            LoadingStatusChangedSignal = null;
        }
    }
}
