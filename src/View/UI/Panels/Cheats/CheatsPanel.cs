/*
 * Turns every tap on the testers' bar and cheat list into a parameterless C# event, and takes the
 * numbers to display through setters. A tap goes from a public button method to a private raiser,
 * which invokes its event if anything has subscribed. Apart from closing the list in Initialize,
 * the panel changes no game state and no visibility by itself. Listeners do the work and push
 * values back through SetLifesCount, SetCoinsCount and the other setters.
 */
using System;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Panels.Cheats
{
    /// <summary>
    /// The testers' panel: a bar with the build version and the player's lives, refill timer,
    /// coins and social points, and a list of cheat buttons that opens from the bar.
    /// </summary>
    public class CheatsPanel : UIViewBase
    {
        #region EVENTS

        /// <summary>
        /// Each event is raised by one private raiser, which is called by one public button method.
        /// None of them carries an argument, so listeners tell the cheats apart only by which event
        /// they subscribed to.
        /// </summary>
        public event Action AddLifeButtonClicked;
        public event Action RemoveLifeButtonClicked;
        public event Action ResetAllLifeButtonClicked;
        /// <summary>
        /// The amounts live only in the names: nothing here passes a number, so a subscriber to
        /// Add10CoinsButtonClicked must apply the ten itself.
        /// </summary>
        public event Action Add1CoinsButtonClicked;
        public event Action Add10CoinsButtonClicked;
        public event Action Remove10CoinsButtonClicked;
        public event Action Add100CoinsButtonClicked;
        public event Action Remove100CoinsButtonClicked;
        public event Action ResetAllCoinsButtonClicked;
        public event Action Add10SPButtonClicked;
        public event Action Remove10SPButtonClicked;
        public event Action Add100SPButtonClicked;
        public event Action ResetAllSPButtonClicked;
        /// <summary>
        /// The unlock and reset requests carry no level number, so which level counts as next or
        /// current is for the subscriber to decide.
        /// </summary>
        public event Action UnlockNextLevelButtonClicked;
        public event Action UnlockAllLevelsButtonClicked;
        public event Action ResetCurrentLevelButtonClicked;
        public event Action ResetAllLevelsButtonClicked;
        public event Action ResetProgressButtonClicked;
        /// <summary>
        /// Add3 names only the count; the panel does not say which power-ups are added or how the
        /// three are split.
        /// </summary>
        public event Action Add3PowerUpsButtonClicked;
        public event Action ResetAllPowerUpsButtonClicked;
        /// <summary>
        /// Open and Close are separate events rather than one toggle. The panel raises them without
        /// changing _cheats, so a subscriber has to call SetVisibleCheats for the list to open or
        /// close.
        /// </summary>
        public event Action OpenCheatPanelButtonClicked;
        public event Action CloseCheatPanelButtonClicked;
        /// <summary>
        /// No system info view is referenced here, so this toggle has an effect only through its
        /// subscriber.
        /// </summary>
        public event Action ToggleSystemInfoPanelButtonClicked;
        /// <summary>
        /// There is one event per power-up kind. The panel keeps no record of which kinds are
        /// allowed, so it cannot show the current setting.
        /// </summary>
        public event Action ChangeAllowedPowerUpRemoveOneClicked;
        public event Action ChangeAllowedPowerUpRemoveLineClicked;
        public event Action ChangeAllowedPowerUpSwapClicked;
        public event Action ChangeAllowedPowerUpRemoveRect3x3Clicked;
        public event Action ChangeAllowedPowerUpShuffleClicked;
        /// <summary>
        /// These three only announce the tap: the panel throws nothing itself. Any exception comes
        /// from a subscriber and propagates back through the raiser and the button method to
        /// whatever called the button method.
        /// </summary>
        public event Action ThrowIndexOutOfRangeException;
        public event Action ThrowNullReferenceException;
        public event Action ThrowStackOverflowException;

        #endregion

        #region PRIVATE_VARS

        /// <summary>
        /// Only the GameObjects of these two RectTransforms are used, to switch them on and off.
        /// The two SetVisible methods toggle them independently of each other.
        /// </summary>
        [SerializeField]
        private RectTransform _cheatPanel;
        [SerializeField]
        private RectTransform _cheats;
        /// <summary>
        /// The setters below write these labels with no null check, so each one must be assigned in
        /// the inspector before its setter runs.
        /// </summary>
        [SerializeField]
        private Text _versionText;
        [SerializeField]
        private Text _nextLifeRestoringTimeText;
        [SerializeField]
        private Text _lifesCountText;
        [SerializeField]
        private Text _coinsCountText;
        [SerializeField]
        private Text _socialPointsCountText;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Switches only _cheatPanel. The active flag that SetVisibleCheats set on _cheats is left
        /// unchanged.
        /// </summary>
        public void SetVisibleCheatPanel(bool isVisible)
        {
            _cheatPanel.gameObject.SetActive(isVisible);
        }

        /// <summary>
        /// Opens or closes the list of cheat buttons.
        /// </summary>
        public void SetVisibleCheats(bool isVisible)
        {
            _cheats.gameObject.SetActive(isVisible);
        }

        /// <summary>
        /// The version string is shown as given, with nothing added.
        /// </summary>
        public void SetVersion(string version)
        {
            _versionText.text = version;
        }

        /// <summary>
        /// Only the time of day is shown, in 24-hour form with two digits per field: 9:05:03 pm
        /// becomes 21:05:03. The date is dropped, and ':' becomes the current culture's time
        /// separator.
        /// </summary>
        public void SetNextLifeRestoringTime(DateTime time)
        {
            _nextLifeRestoringTimeText.text = time.ToString("HH:mm:ss");
        }

        /// <summary>
        /// The count is shown as given, with no clamping: 0 shows as 0, and a negative count shows
        /// with its minus sign.
        /// </summary>
        public void SetLifesCount(int lifesCount)
        {
            _lifesCountText.text = lifesCount.ToString();
        }

        public void SetCoinsCount(int coinsCount)
        {
            _coinsCountText.text = coinsCount.ToString();
        }

        public void SetSocialPointsCount(int socialPointsCount)
        {
            _socialPointsCountText.text = socialPointsCount.ToString();
        }

        #endregion

        #region UNITY_CALLBACKS

        /// <summary>
        /// The list of cheat buttons starts closed; the open button on the bar shows it.
        /// </summary>
        protected override void Initialize()
        {
            // Runs the base step first; UIViewBase leaves it empty, but anything added there would
            // then reach this panel too.
            base.Initialize();

            // This runs from Awake, so the list is closed once, before the first Show raises
            // Showing. Later Show calls do not reset it, so it stays as the last SetVisibleCheats
            // call left it.
            SetVisibleCheats(false);
        }

        #endregion

        #region BUTTONS_METHODS

        /// <summary>
        /// The public, parameterless methods in this region have the shape that a Button's onClick
        /// list in the inspector can call. Each one only forwards to its private raiser.
        /// </summary>
        public void OnAddLifeButtonClicked()
        {
            OnAddLifeClicked();
        }

        public void OnRemoveLifeButtonClicked()
        {
            OnRemoveLifeClicked();
        }

        public void OnResetAllLifeButtonClicked()
        {
            OnResetAllLifeClicked();
        }

        public void OnAdd1CoinsButtonClicked()
        {
            OnAdd1CoinsClicked();
        }

        public void OnAdd10CoinsButtonClicked()
        {
            OnAdd10CoinsClicked();
        }

        public void OnRemove10CoinsButtonClicked()
        {
            OnRemove10CoinsClicked();
        }

        public void OnAdd100CoinsButtonClicked()
        {
            OnAdd100CoinsClicked();
        }

        public void OnRemove100CoinsButtonClicked()
        {
            OnRemove100CoinsClicked();
        }

        public void OnResetAllCoinsButtonClicked()
        {
            OnResetAllCoinsClicked();
        }

        public void OnAdd10SPButtonClicked()
        {
            OnAdd10SPClicked();
        }

        public void OnRemove10SPButtonClicked()
        {
            OnRemove10SPClicked();
        }

        public void OnAdd100SPButtonClicked()
        {
            OnAdd100SPClicked();
        }

        public void OnResetAllSPButtonClicked()
        {
            OnResetAllSPClicked();
        }

        public void OnUnlockNextLevelButtonClicked()
        {
            OnUnlockNextLevelClicked();
        }

        public void OnUnlockAllLevelsButtonClicked()
        {
            OnUnlockAllLevelsClicked();
        }

        public void OnResetCurrentLevelButtonClicked()
        {
            OnResetCurrentLevelClicked();
        }

        public void OnResetAllLevelsButtonClicked()
        {
            OnResetAllLevelsClicked();
        }

        public void OnResetProgressButtonClicked()
        {
            OnResetProgressClicked();
        }

        public void OnAdd3PowerUpsButtonClicked()
        {
            OnAdd3PowerUpsClicked();
        }

        public void OnResetAllPowerUpsButtonClicked()
        {
            OnResetAllPowerUpsClicked();
        }

        public void OnOpenCheatPanelButtonClicked()
        {
            OnOpenCheatPanelClicked();
        }

        public void OnCloseCheatPanelButtonClicked()
        {
            OnCloseCheatPanelClicked();
        }

        public void OnToggleSystemInfoPanelButtonClicked()
        {
            OnToggleSystemInfoPanelClicked();
        }

        /// <summary>
        /// There are five button methods, one per power-up kind, each reaching its own event.
        /// Adding a kind needs a new event, a new button method and a new raiser.
        /// </summary>
        public void OnChangeAllowedPowerUpRemoveOneButtonClicked()
        {
            OnChangeAllowedPowerUpRemoveOneClicked();
        }

        public void OnChangeAllowedPowerUpRemoveLineButtonClicked()
        {
            OnChangeAllowedPowerUpRemoveLineClicked();
        }

        public void OnChangeAllowedPowerUpSwapButtonClicked()
        {
            OnChangeAllowedPowerUpSwapClicked();
        }

        public void OnChangeAllowedPowerUpRemoveRect3x3ButtonClicked()
        {
            OnChangeAllowedPowerUpRemoveRect3x3Clicked();
        }

        public void OnChangeAllowedPowerUpShuffleButtonClicked()
        {
            OnChangeAllowedPowerUpShuffleClicked();
        }

        public void OnThrowIndexOutOfRangeExceptionButtonClicked()
        {
            OnThrowIndexOutOfRangeExceptionClicked();
        }

        public void OnThrowNullReferenceExceptionButtonClicked()
        {
            OnThrowNullReferenceExceptionClicked();
        }

        public void OnThrowStackOverflowExceptionButtonClicked()
        {
            OnThrowStackOverflowExceptionClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        /// <summary>
        /// Each raiser checks for null first, because invoking an event that has no subscribers
        /// throws NullReferenceException. With no subscriber, the tap is dropped.
        /// </summary>
        private void OnAddLifeClicked()
        {
            // Subscribers run in the order they were added, all within this call. A slow handler
            // holds up the ones after it, and a throwing handler stops them from running.
            if (AddLifeButtonClicked != null)
                AddLifeButtonClicked();
        }

        private void OnRemoveLifeClicked()
        {
            if (RemoveLifeButtonClicked != null)
                RemoveLifeButtonClicked();
        }

        private void OnResetAllLifeClicked()
        {
            if (ResetAllLifeButtonClicked != null)
                ResetAllLifeButtonClicked();
        }

        private void OnAdd1CoinsClicked()
        {
            if (Add1CoinsButtonClicked != null)
                Add1CoinsButtonClicked();
        }

        private void OnAdd10CoinsClicked()
        {
            if (Add10CoinsButtonClicked != null)
                Add10CoinsButtonClicked();
        }

        private void OnRemove10CoinsClicked()
        {
            if (Remove10CoinsButtonClicked != null)
                Remove10CoinsButtonClicked();
        }

        private void OnAdd100CoinsClicked()
        {
            if (Add100CoinsButtonClicked != null)
                Add100CoinsButtonClicked();
        }

        private void OnRemove100CoinsClicked()
        {
            if (Remove100CoinsButtonClicked != null)
                Remove100CoinsButtonClicked();
        }

        private void OnResetAllCoinsClicked()
        {
            if (ResetAllCoinsButtonClicked != null)
                ResetAllCoinsButtonClicked();
        }

        private void OnAdd10SPClicked()
        {
            if (Add10SPButtonClicked != null)
                Add10SPButtonClicked();
        }

        private void OnRemove10SPClicked()
        {
            if (Remove10SPButtonClicked != null)
                Remove10SPButtonClicked();
        }

        private void OnAdd100SPClicked()
        {
            if (Add100SPButtonClicked != null)
                Add100SPButtonClicked();
        }

        private void OnResetAllSPClicked()
        {
            if (ResetAllSPButtonClicked != null)
                ResetAllSPButtonClicked();
        }

        private void OnUnlockNextLevelClicked()
        {
            if (UnlockNextLevelButtonClicked != null)
                UnlockNextLevelButtonClicked();
        }

        private void OnUnlockAllLevelsClicked()
        {
            if (UnlockAllLevelsButtonClicked != null)
                UnlockAllLevelsButtonClicked();
        }

        private void OnResetCurrentLevelClicked()
        {
            if (ResetCurrentLevelButtonClicked != null)
                ResetCurrentLevelButtonClicked();
        }

        private void OnResetAllLevelsClicked()
        {
            if (ResetAllLevelsButtonClicked != null)
                ResetAllLevelsButtonClicked();
        }

        private void OnResetProgressClicked()
        {
            if (ResetProgressButtonClicked != null)
                ResetProgressButtonClicked();
        }

        private void OnAdd3PowerUpsClicked()
        {
            if (Add3PowerUpsButtonClicked != null)
                Add3PowerUpsButtonClicked();
        }

        private void OnResetAllPowerUpsClicked()
        {
            if (ResetAllPowerUpsButtonClicked != null)
                ResetAllPowerUpsButtonClicked();
        }

        /// <summary>
        /// Open and close each have their own raiser, so a listener that subscribes to only one of
        /// the two can open the list but not close it, or the reverse.
        /// </summary>
        private void OnOpenCheatPanelClicked()
        {
            if (OpenCheatPanelButtonClicked != null)
                OpenCheatPanelButtonClicked();
        }

        private void OnCloseCheatPanelClicked()
        {
            if (CloseCheatPanelButtonClicked != null)
                CloseCheatPanelButtonClicked();
        }

        private void OnToggleSystemInfoPanelClicked()
        {
            if (ToggleSystemInfoPanelButtonClicked != null)
                ToggleSystemInfoPanelButtonClicked();
        }

        private void OnChangeAllowedPowerUpRemoveOneClicked()
        {
            if (ChangeAllowedPowerUpRemoveOneClicked != null)
                ChangeAllowedPowerUpRemoveOneClicked();
        }

        private void OnChangeAllowedPowerUpRemoveLineClicked()
        {
            if (ChangeAllowedPowerUpRemoveLineClicked != null)
                ChangeAllowedPowerUpRemoveLineClicked();
        }

        private void OnChangeAllowedPowerUpSwapClicked()
        {
            if (ChangeAllowedPowerUpSwapClicked != null)
                ChangeAllowedPowerUpSwapClicked();
        }

        private void OnChangeAllowedPowerUpRemoveRect3x3Clicked()
        {
            if (ChangeAllowedPowerUpRemoveRect3x3Clicked != null)
                ChangeAllowedPowerUpRemoveRect3x3Clicked();
        }

        private void OnChangeAllowedPowerUpShuffleClicked()
        {
            if (ChangeAllowedPowerUpShuffleClicked != null)
                ChangeAllowedPowerUpShuffleClicked();
        }

        private void OnThrowIndexOutOfRangeExceptionClicked()
        {
            if (ThrowIndexOutOfRangeException != null)
                ThrowIndexOutOfRangeException();
        }

        private void OnThrowNullReferenceExceptionClicked()
        {
            if (ThrowNullReferenceException != null)
                ThrowNullReferenceException();
        }

        private void OnThrowStackOverflowExceptionClicked()
        {
            if (ThrowStackOverflowException != null)
                ThrowStackOverflowException();
        }

        #endregion
    }
}
