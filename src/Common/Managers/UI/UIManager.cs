/*
 * Sorts the scene's serialized views into 4 windows, 27 popups and 4 other views. Initialize must
 * run before Show or Hide: it builds those arrays, hooks a Hiding handler onto each popup and
 * deactivates every view. Release undoes the hooks and drops that state. Show and Hide then route
 * by kind. A popup goes through _popupsStack, a member of the window array goes through
 * _currentWindow, and any other view is only hidden and shown. The stack and _currentWindow are
 * the only record of what is open.
 */
using System;
using System.Collections.Generic;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels;
using Modules.App.View.UI.Panels.Cheats;
using Modules.App.View.UI.Popups;
using Modules.App.View.UI.Strips;
using Modules.App.View.UI.Windows;
using UnityEngine;

namespace Common.Managers.UI
{
    /// <summary>
    /// Holds every window, popup, panel and strip of the UI scene and routes Show and Hide: one
    /// window at a time, popups on a stack whose top is the current popup, panels and strips each
    /// on their own.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        #region PRIVATE_VARS

        /// <summary>
        /// These references are set in the scene and each must be assigned. Initialize subscribes
        /// to every popup and deactivates every view's GameObject, so a missing one throws a
        /// NullReferenceException there.
        /// </summary>
        [SerializeField]
        private MenuWindow _menuWindow;
        [SerializeField]
        private LoadingWindow _loadingWindow;
        [SerializeField]
        private LobbyWindow _lobbyWindow;
        [SerializeField]
        private InGameWindow _inGameWindow;

        [SerializeField]
        private LevelTargetPopup _levelTargetPopup;
        [SerializeField]
        private OutOfMovesPopup _outOfMovesPopup;
        [SerializeField]
        private GetLivesPopup _getLivesPopup;
        [SerializeField]
        private ShopPopup _shopPopup;
        [SerializeField]
        private ViberConnectPopup _viberConnectPopup;
        [SerializeField]
        private QuitLevelPopup _quitLevelPopup;
        [SerializeField]
        private QuitGamePopup _quitGamePopup;
        [SerializeField]
        private RateUsPopup _rateUsPopup;
        [SerializeField]
        private NoInternetConnectionPopup _noInternetConnectionPopup;
        [SerializeField]
        private RewardPopup _rewardPopup;
        [SerializeField]
        private InboxMessagesPopup _inboxMessagesPopup;
        [SerializeField]
        private SocialActivityPopup _socialActivityPopup;
        [SerializeField]
        private InviteConfirmPopup _inviteConfirmPopup;
        [SerializeField]
        private BeatedFriendsPopup _beatedFriendsPopup;
        [SerializeField]
        private NewRecordPopup _newRecordPopup;
        [SerializeField]
        private DailyBonusPopup _dailyBonusPopup;
        [SerializeField]
        private PowerupPurchasePopup _powerupPurchasePopup;
        [SerializeField]
        private PurchaseSuccessPopup _purchaseSuccessPopup;
        [SerializeField]
        private PurchaseFailedPopup _purchaseFailedPopup;
        [SerializeField]
        private TutorialPopup _tutorialPopup;
        [SerializeField]
        private VideoAdvertisementNoOffersPopup _videoAdvertisementNoOffersPopup;
        [SerializeField]
        private VideoAdvertisementSuccessPopup _videoAdvertisementSuccessPopup;
        [SerializeField]
        private LoadingPopup _loadingPopup;
        [SerializeField]
        private ContentLockerPopup _contentLockerPopup;
        [SerializeField]
        private AskFriendsPopup _askFriendsPopup;
        [SerializeField]
        private InformationPopup _informationPopup;
        [SerializeField]
        private ForceToUpdatePopup _forceToUpdatePopup;

        [SerializeField]
        private ResourcesPanel _resourcesPanel;
        [SerializeField]
        private CheatsPanel _cheatsPanel;

        [SerializeField]
        private InGameMessageStrip _inGameMessageStrip;
        [SerializeField]
        private GoalReinforcementStrip _goalReinforcementStrip;

        /// <summary>
        /// These arrays are built by Initialize and set back to null by Release. Show uses _windows
        /// to tell a window from a panel or strip, and _views serves only for the first
        /// deactivation.
        /// </summary>
        private UIViewBase[] _windows;
        private UIPopupView[] _popups;
        private UIViewBase[] _views;

        /// <summary>
        /// Holds the window shown through Show, or null. Hide and Release clear it, and ShowWindow
        /// hides it before replacing it.
        /// </summary>
        private UIViewBase _currentWindow;

        /// <summary>
        /// Shown popups in the order they were shown; the last one is the current popup.
        /// </summary>
        private readonly List<UIPopupView> _popupsStack = new List<UIPopupView>();

        /// <summary>
        /// Keeps each popup's lambda so that Release can remove the very delegate it added. A new
        /// lambda would not match, and the handler would stay attached.
        /// </summary>
        private readonly Dictionary<UIPopupView, Action> _popupHidingHandlers = new Dictionary<UIPopupView, Action>();

        #endregion

        #region GETTERS_SETTERS

        public MenuWindow MenuWindow
        {
            get { return _menuWindow; }
        }

        public LoadingWindow LoadingWindow
        {
            get { return _loadingWindow; }
        }

        public LobbyWindow LobbyWindow
        {
            get { return _lobbyWindow; }
        }

        public InGameWindow InGameWindow
        {
            get { return _inGameWindow; }
        }

        public LevelTargetPopup LevelTargetPopup
        {
            get { return _levelTargetPopup; }
        }

        public OutOfMovesPopup OutOfMovesPopup
        {
            get { return _outOfMovesPopup; }
        }

        public GetLivesPopup GetLivesPopup
        {
            get { return _getLivesPopup; }
        }

        public ShopPopup ShopPopup
        {
            get { return _shopPopup; }
        }

        public ViberConnectPopup ViberConnectPopup
        {
            get { return _viberConnectPopup; }
        }

        public QuitLevelPopup QuitLevelPopup
        {
            get { return _quitLevelPopup; }
        }

        public QuitGamePopup QuitGamePopup
        {
            get { return _quitGamePopup; }
        }

        public RateUsPopup RateUsPopup
        {
            get { return _rateUsPopup; }
        }

        public NoInternetConnectionPopup NoInternetConnectionPopup
        {
            get { return _noInternetConnectionPopup; }
        }

        public RewardPopup RewardPopup
        {
            get { return _rewardPopup; }
        }

        public InboxMessagesPopup InboxMessagesPopup
        {
            get { return _inboxMessagesPopup; }
        }

        public SocialActivityPopup SocialActivityPopup
        {
            get { return _socialActivityPopup; }
        }

        public InviteConfirmPopup InviteConfirmPopup
        {
            get { return _inviteConfirmPopup; }
        }

        public BeatedFriendsPopup BeatedFriendsPopup
        {
            get { return _beatedFriendsPopup; }
        }

        public NewRecordPopup NewRecordPopup
        {
            get { return _newRecordPopup; }
        }

        public DailyBonusPopup DailyBonusPopup
        {
            get { return _dailyBonusPopup; }
        }

        public PowerupPurchasePopup PowerupPurchasePopup
        {
            get { return _powerupPurchasePopup; }
        }

        public PurchaseSuccessPopup PurchaseSuccessPopup
        {
            get { return _purchaseSuccessPopup; }
        }

        public PurchaseFailedPopup PurchaseFailedPopup
        {
            get { return _purchaseFailedPopup; }
        }

        public TutorialPopup TutorialPopup
        {
            get { return _tutorialPopup; }
        }

        public VideoAdvertisementNoOffersPopup VideoAdvertisementNoOffersPopup
        {
            get { return _videoAdvertisementNoOffersPopup; }
        }

        public VideoAdvertisementSuccessPopup VideoAdvertisementSuccessPopup
        {
            get { return _videoAdvertisementSuccessPopup; }
        }

        public LoadingPopup LoadingPopup
        {
            get { return _loadingPopup; }
        }

        public ContentLockerPopup ContentLockerPopup
        {
            get { return _contentLockerPopup; }
        }

        public AskFriendsPopup AskFriendsPopup
        {
            get { return _askFriendsPopup; }
        }

        public InformationPopup InformationPopup
        {
            get { return _informationPopup; }
        }

        public ForceToUpdatePopup ForceToUpdatePopup
        {
            get { return _forceToUpdatePopup; }
        }

        public ResourcesPanel ResourcesPanel
        {
            get { return _resourcesPanel; }
        }

        public CheatsPanel CheatsPanel
        {
            get { return _cheatsPanel; }
        }

        public InGameMessageStrip InGameMessageStrip
        {
            get { return _inGameMessageStrip; }
        }

        public GoalReinforcementStrip GoalReinforcementStrip
        {
            get { return _goalReinforcementStrip; }
        }

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Starts with every view hidden, before any mediator is attached, so no Hiding is raised
        /// for this.
        /// </summary>
        public void Initialize()
        {
            _windows = new UIViewBase[]
            {
                _menuWindow,
                _loadingWindow,
                _lobbyWindow,
                _inGameWindow
            };

            // The same popup listed twice, or two fields pointing at one popup, would make the
            // dictionary Add below throw.
            _popups = new UIPopupView[]
            {
                _levelTargetPopup,
                _outOfMovesPopup,
                _getLivesPopup,
                _shopPopup,
                _viberConnectPopup,
                _quitLevelPopup,
                _quitGamePopup,
                _rateUsPopup,
                _noInternetConnectionPopup,
                _rewardPopup,
                _inboxMessagesPopup,
                _socialActivityPopup,
                _inviteConfirmPopup,
                _beatedFriendsPopup,
                _newRecordPopup,
                _dailyBonusPopup,
                _powerupPurchasePopup,
                _purchaseSuccessPopup,
                _purchaseFailedPopup,
                _tutorialPopup,
                _videoAdvertisementNoOffersPopup,
                _videoAdvertisementSuccessPopup,
                _loadingPopup,
                _contentLockerPopup,
                _askFriendsPopup,
                _informationPopup,
                _forceToUpdatePopup
            };

            // Holds all views in one array: the 4 windows, then the 27 popups, then the two panels
            // and two strips, 35 in all.
            var views = new List<UIViewBase>(_windows);
            views.AddRange(_popups);
            views.AddRange(new UIViewBase[] { _resourcesPanel, _cheatsPanel, _inGameMessageStrip, _goalReinforcementStrip });
            _views = views.ToArray();

            // A popup hidden by a direct call on the view (not through Hide here) leaves the stack
            // as well; this handler is the first one of each popup's Hiding.
            foreach (UIPopupView popup in _popups)
            {
                // Each lambda captures this per-iteration local, so every handler removes the
                // popup it was attached to.
                UIPopupView hidingPopup = popup;
                Action hidingHandler = () => Popup_Hiding(hidingPopup);
                popup.Hiding += hidingHandler;
                _popupHidingHandlers.Add(popup, hidingHandler);
            }

            foreach (UIViewBase view in _views)
            {
                // At this point the stack and _currentWindow are empty, so the record matches a
                // screen with nothing shown.
                view.gameObject.SetActive(false);
            }
        }

        public void Release()
        {
            // Removes only the delegates that Initialize added; other handlers on Hiding stay
            // attached.
            foreach (KeyValuePair<UIPopupView, Action> pair in _popupHidingHandlers)
            {
                pair.Key.Hiding -= pair.Value;
            }
            _popupHidingHandlers.Clear();

            // The views are not hidden here; only this manager's record of them is dropped.
            _popupsStack.Clear();
            _currentWindow = null;

            // After this, Show of any view that is not a popup throws, because Array.IndexOf gets
            // a null _windows; Initialize must run again first.
            _windows = null;
            _popups = null;
            _views = null;
        }

        /// <summary>
        /// A window replaces the current window and closes every open popup. A popup goes on top of
        /// the stack and the popups beneath stay open. Showing a view that is already shown hides
        /// it first (Hiding, Hided), so Showing handlers never run twice without a hide between.
        /// </summary>
        public void Show(UIViewBase view)
        {
            // The popup test comes first, so a popup never reaches the window lookup or the plain
            // path.
            UIPopupView popup = view as UIPopupView;
            if (popup != null)
            {
                ShowPopup(popup);
            }
            else if (Array.IndexOf(_windows, view) >= 0)
            {
                ShowWindow(view);
            }
            else
            {
                // Panels and strips: hiding first restarts a view that is already shown. Nothing
                // records them, so several can be shown at once alongside any window and popups.
                HideView(view);
                view.Show();
            }
        }

        /// <summary>
        /// Hiding a view that is not shown does nothing.
        /// </summary>
        public void Hide(UIViewBase view)
        {
            UIPopupView popup = view as UIPopupView;
            if (popup != null)
            {
                // Popups never touch _currentWindow, so a popup that is also listed as a window
                // would still be handled only here.
                HidePopup(popup);
                return;
            }

            // A window that was hidden directly on its view stays recorded as current. The next
            // ShowWindow passes it to HideView, which sees it is not visible and skips it.
            if (view == _currentWindow)
            {
                _currentWindow = null;
            }

            // HideView checks IsVisible, which makes hiding an already hidden view do nothing.
            HideView(view);
        }

        /// <summary>
        /// Puts the popup on top of the stack, where it becomes the current popup; Show does this
        /// for every popup it shows.
        /// </summary>
        public void PushToPopupStack(UIPopupView popup)
        {
            // Remove then Add moves a popup that is already on the stack to the top instead of
            // listing it twice: with [A, B], pushing A gives [B, A].
            _popupsStack.Remove(popup);
            _popupsStack.Add(popup);
        }

        public bool HasOpenedPopups()
        {
            // Reads the stack only, so a popup shown straight on its view and never pushed is not
            // counted.
            return _popupsStack.Count > 0;
        }

        /// <summary>
        /// The popup shown last among the open ones, or null when none is open.
        /// </summary>
        public UIPopupView GetCurrentPopup()
        {
            // With [A, B, C] this returns C. After HideCurrentPopup the stack is [A, B], and B is
            // current.
            return _popupsStack.Count > 0 ? _popupsStack[_popupsStack.Count - 1] : null;
        }

        public void HideCurrentPopup()
        {
            UIPopupView popup = GetCurrentPopup();
            if (popup != null)
            {
                HidePopup(popup);
            }
        }

        /// <summary>
        /// Hides the popups open at the call, the current one first; a popup that a Hiding handler
        /// opens meanwhile stays open.
        /// </summary>
        public void HideCurrentPopups()
        {
            // Iterates a copy from the end, so [A, B, C] hides C, then B, then A. The live list
            // shrinks with each HidePopup and may gain a popup pushed by a Hiding handler, so it
            // can't be indexed directly.
            UIPopupView[] popups = _popupsStack.ToArray();
            for (int i = popups.Length - 1; i >= 0; i--)
            {
                HidePopup(popups[i]);
            }
        }

        #endregion

        #region PRIVATE_METHODS

        private void ShowWindow(UIViewBase window)
        {
            // Popups close first, current one first, so their Hiding handlers run while the old
            // window is still shown and recorded.
            HideCurrentPopups();

            if (_currentWindow != null)
            {
                HideView(_currentWindow);
            }

            // When the window is already current, it was hidden just above and is shown again
            // here.
            _currentWindow = window;
            window.Show();
        }

        private void ShowPopup(UIPopupView popup)
        {
            // Hiding first restarts a popup that is already open and takes it off the stack, so
            // the push re-adds it on top. Showing B again over [A, B, C] gives [A, C, B].
            HidePopup(popup);

            PushToPopupStack(popup);
            popup.Show();
        }

        /// <summary>
        /// The popup leaves the stack before its Hiding is raised, so a Hiding handler that opens
        /// the next popup finds the stack without it.
        /// </summary>
        private void HidePopup(UIPopupView popup)
        {
            // Remove reports whether the popup was on the stack. A popup that is off the stack but
            // visible, such as one shown straight on its view, is still hidden.
            bool wasOpen = _popupsStack.Remove(popup);
            if (!wasOpen && !popup.IsVisible())
            {
                return;
            }

            // Hide raises Hiding, and Popup_Hiding then finds the popup already removed. Remove of
            // a missing item only returns false.
            popup.Hide();
        }

        private void HideView(UIViewBase view)
        {
            if (view.IsVisible())
            {
                view.Hide();
            }
        }

        #endregion

        #region EVENT_CALLBACKS

        private void Popup_Hiding(UIPopupView popup)
        {
            // Runs for every Hiding of a popup, including hides called straight on the view, which
            // would otherwise leave a hidden popup as the current one.
            _popupsStack.Remove(popup);
        }

        #endregion
    }
}
