/*
 * Wraps a UIManager as an app service: it exposes the manager's windows, popups, panels and strips
 * as read-only properties, attaches one mediator component to each view during Initialize, and
 * releases those mediators during Release. The typed Show helpers take a view from the manager,
 * configure it with any arguments first, pass it to Show and hand it back to the caller. Popup
 * stack queries and hides are forwarded unchanged to the manager. A separate group builds native
 * dialogs from localized texts fetched through _appInject.LocalizationService. Every member that
 * reads _uiManager depends on Initialize having run and Release not yet having cleared it.
 */
using System;
using Common.Managers.UI;
using Modules.App.View.Mediators.Panels;
using Modules.App.View.Mediators.Popups;
using Modules.App.View.Mediators.Strips;
using Modules.App.View.Mediators.Windows;
using Modules.App.Services.Base;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.Cheats;
using Modules.App.View.UI.Panels;
using Modules.App.View.UI.Popups;
using Modules.App.View.UI.Strips;
using Modules.App.View.UI.Windows;
using Modules.App.View.Mediators.Base;
using Modules.App.Services.Const;

namespace Modules.App.Services.UI
{
	/// <summary>
	/// Service whose lifetime is bracketed by Initialize and Release; the mediator fields are
	/// protected, so subclasses can reach them while the service is initialized.
	/// </summary>
	public class UIService : ServiceBase
	{
		#region Managers

		/// <summary>
		/// Set only by Initialize and set back to null by Release; outside that window every
		/// property, Show helper and forwarder below throws a NullReferenceException when it
		/// dereferences this field.
		/// </summary>
		protected UIManager           _uiManager;
		
		#endregion

		#region Mediators

		/// <summary>
		/// Each mediator field is filled by AddMediators and stays null when the manager has no
		/// view for it, because InitializeMediator returns null for a null view.
		/// </summary>
		protected MenuWindowMediator           MenuWindowMediator;

		protected LobbyWindowMediator          LobbyWindowMediator;
		protected InGameWindowMediator         InGameWindowMediator;
		protected LoadingWindowMediator        LoadingWindowMediator;
		
		/// <summary>
		/// Popup mediators, one per popup view, created in the same order the manager's popups are
		/// read in AddMediators.
		/// </summary>
		protected LevelTargetPopupMediator     LevelTargetPopupMediator;
		protected OutOfMovesPopupMediator      OutOfMovesPopupMediator;
		protected GetLivesPopupMediator        GetLivesPopupMediator;
		protected ShopPopupMediator            ShopPopupMediator;
		protected ViberConnectPopupMediator    ViberConnectPopupMediator;
		protected QuitLevelPopupMediator       QuitLevelPopupMediator;
		protected QuitGamePopupMediator        QuitGamePopupMediator;
		protected RateUsPopupMediator          RateUsPopupMediator;
		protected NoInternetConnectionPopupMediator NoInternetConnectionPopupMediator;
		protected RewardPopupMediator          RewardPopupMediator;
		protected InboxMessagesPopupMediator   InboxMessagesPopupMediator;
		protected SocialActivityPopupMediator  SocialActivityPopupMediator;
		protected InviteConfirmPopupMediator   InviteConfirmPopupMediator;
		protected BeatedFriendsPopupMediator   BeatedFriendsPopupMediator;
		protected NewRecordPopupMediator       NewRecordPopupMediator;
		protected DailyBonusPopupMediator      DailyBonusPopupMediator;
		protected PowerupPurchasePopupMediator PowerupPurchasePopupMediator;
		protected PurchaseSuccessPopupMediator PurchaseSuccessPopupMediator;
		protected PurchaseFailedPopupMediator  PurchaseFailedPopupMediator;
		protected TutorialPopupMediator        TutorialPopupMediator;
		protected VideoAdvertisementNoOffersPopupMediator VideoAdvertisementNoOffersPopupMediator;
		protected VideoAdvertisementSuccessPopupMediator VideoAdvertisementSuccessPopupMediator;
		protected LoadingPopupMediator         LoadingPopupMediator;
		protected ContentLockerPopupMediator ContentLockerPopupMediator;
		protected AskFriendsPopupMediator      AskFriendsPopupMediator;
		protected InformationPopupMediator     InformationPopupMediator;
		protected ForceToUpdatePopupMediator ForceToUpdatePopupMediator;
		
		/// <summary>
		/// The same SettingsPanelMediator type is used twice, once for the settings panel inside
		/// LobbyWindow and once for the one inside InGameWindow, so each panel gets its own
		/// component.
		/// </summary>
		protected SettingsPanelMediator        LobbySettingsPanelMediator;
		protected SettingsPanelMediator        InGameSettingsPanelMediator;
		protected ResourcesPanelMediator       ResourcesPanelMediator;
		protected CheatsPanelMediator          CheatsPanelMediator;

		/// <summary>
		/// Strip mediators are created between the popup groups in AddMediators but are otherwise
		/// handled like the rest.
		/// </summary>
		protected InGameMessageStripMediator   InGameMessageStripMediator;
		protected GoalReinforcementStripMediator GoalReinforcementStripMediator;
		#endregion
		
		/// <summary>
		/// Leaves the service unusable until Initialize is called with a UIManager.
		/// </summary>
		public UIService()
		{
		}
    
		#region Window properties

		/// <summary>
		/// These properties add no caching; each read returns whatever the manager holds at that
		/// moment.
		/// </summary>
		public MenuWindow MenuWindow
		{
			get { return _uiManager.MenuWindow; }
		}
		public LoadingWindow LoadingWindow
		{
			get { return _uiManager.LoadingWindow; }
		}
		public LobbyWindow LobbyWindow
		{
			get { return _uiManager.LobbyWindow; }
		}
		public InGameWindow InGameWindow
		{
			get { return _uiManager.InGameWindow; }
		}
		#endregion
		
		#region Popup properties

		/// <summary>
		/// Popup properties give callers direct access to a popup without showing it, unlike the
		/// Show helpers further down.
		/// </summary>
		public LevelTargetPopup LevelTargetPopup
		{
			get { return _uiManager.LevelTargetPopup; }
		}
		public OutOfMovesPopup OutOfMovesPopup
		{
			get { return _uiManager.OutOfMovesPopup; }
		}
		public GetLivesPopup GetLivesPopup
		{
			get { return _uiManager.GetLivesPopup; }
		}
		public ShopPopup ShopPopup
		{
			get { return _uiManager.ShopPopup; }
		}
		public ViberConnectPopup ViberConnectPopup
		{
			get { return _uiManager.ViberConnectPopup; }
		}
		public QuitLevelPopup QuitLevelPopup
		{
			get { return _uiManager.QuitLevelPopup; }
		}
		public QuitGamePopup QuitGamePopup
		{
			get { return _uiManager.QuitGamePopup; }
		}
		public RateUsPopup RateUsPopup
		{
			get { return _uiManager.RateUsPopup; }
		}		
		public NoInternetConnectionPopup NoInternetConnectionPopup
		{
			get { return _uiManager.NoInternetConnectionPopup; }
		}
		public RewardPopup RewardPopup
		{
			get { return _uiManager.RewardPopup; }
		}
		public InboxMessagesPopup InboxMessagesPopup
		{
			get { return _uiManager.InboxMessagesPopup; }
		}
		public SocialActivityPopup SocialActivityPopup
		{
			get { return _uiManager.SocialActivityPopup; }
		}
		public InviteConfirmPopup InviteConfirmPopup
		{
			get { return _uiManager.InviteConfirmPopup; }
		}
		public BeatedFriendsPopup BeatedFriendsPopup
		{
			get { return _uiManager.BeatedFriendsPopup; }
		}
		public NewRecordPopup NewRecordPopup
		{
			get { return _uiManager.NewRecordPopup; }
		}
		public DailyBonusPopup DailyBonusPopup
		{
			get { return _uiManager.DailyBonusPopup; }
		}
		public PowerupPurchasePopup PowerupPurchasePopup
		{
			get { return _uiManager.PowerupPurchasePopup; }
		}
		public PurchaseSuccessPopup PurchaseSuccessPopup
		{
			get { return _uiManager.PurchaseSuccessPopup; }
		}
		public PurchaseFailedPopup PurchaseFailedPopup
		{
			get { return _uiManager.PurchaseFailedPopup; }
		}
		public TutorialPopup TutorialPopup
		{
			get { return _uiManager.TutorialPopup; }
		}
		public VideoAdvertisementNoOffersPopup VideoAdvertisementNoOffersPopup
		{
			get { return _uiManager.VideoAdvertisementNoOffersPopup; }
		}
		public VideoAdvertisementSuccessPopup VideoAdvertisementSuccessPopup
		{
			get { return _uiManager.VideoAdvertisementSuccessPopup; }
		}
		public LoadingPopup LoadingPopup
		{
			get { return _uiManager.LoadingPopup; }
		}
		public ContentLockerPopup ContentLockerPopup
		{
			get { return _uiManager.ContentLockerPopup; }
		}
		public AskFriendsPopup AskFriendsPopup
		{
			get { return _uiManager.AskFriendsPopup; }
		}
		public InformationPopup InformationPopup
		{
			get { return _uiManager.InformationPopup; }
		}
		public ForceToUpdatePopup ForceToUpdatePopup
		{
			get { return _uiManager.ForceToUpdatePopup; }
		}
		#endregion

		#region Panel properties

		/// <summary>
		/// Panel and strip properties follow the same pass-through pattern as the windows and
		/// popups.
		/// </summary>
		public ResourcesPanel ResourcesPanel
		{
			get { return _uiManager.ResourcesPanel; }
		}
		public CheatsPanel CheatsPanel
		{
			get { return _uiManager.CheatsPanel; }
		}
		#endregion

		#region Strip properties

		public InGameMessageStrip InGameMessageStrip
		{
			get { return _uiManager.InGameMessageStrip; }
		}
		public GoalReinforcementStrip GoalReinforcementStrip
		{
			get { return _uiManager.GoalReinforcementStrip; }
		}
		#endregion
		
		#region Service API implementation
		
		/// <summary>
		/// Order matters: the manager is stored and initialized before AddMediators reads its
		/// views, and base.Initialize runs last, after every mediator exists.
		/// </summary>
		public void Initialize(UIManager uiManager)
		{
			_uiManager = uiManager;
			// Must precede AddMediators, since the mediators are added to views obtained from the
			// manager.
			_uiManager.Initialize();

			AddMediators();

			base.Initialize();
		}

		/// <summary>
		/// Reverses Initialize: mediators are released while the manager and its views still exist,
		/// then the manager is released and dropped, and base.Release runs last.
		/// </summary>
		public override void Release()
		{
			ReleaseMediators();
			
			_uiManager.Release();
			// From here on, any property, Show helper or forwarder throws until Initialize is
			// called again.
			_uiManager = null;

			base.Release();
		}

		#endregion

		#region UI methods

		/// <summary>
		/// Show and Hide accept any UIViewBase; every typed Show helper below ends in this method.
		/// </summary>
		public void Show(UIViewBase view)
		{
			_uiManager.Show(view);
		}

		/// <summary>
		/// Used by HideLoadingPopup and the visible branch of ToggleCheatsPanelVisibility.
		/// </summary>
		public void Hide(UIViewBase view)
		{
			_uiManager.Hide(view);
		}

		/// <summary>
		/// This method itself does not call Show; it only forwards the popup to
		/// UIManager.PushToPopupStack.
		/// </summary>
		public void PushToPopupsStack(UIPopupView popup)
		{
			_uiManager.PushToPopupStack(popup);
		}

		#endregion

		#region Mediators

		/// <summary>
		/// Creates one mediator per view and stores it in the matching field; each mediator is
		/// added as a component on its view's GameObject, so it is bound to that object.
		/// </summary>
		private void AddMediators()
		{
			MenuWindowMediator              = InitializeMediator<MenuWindowMediator>(_uiManager.MenuWindow);
			
			LobbyWindowMediator             = InitializeMediator<LobbyWindowMediator>(_uiManager.LobbyWindow);

			// The settings panel is reached through LobbyWindow, so LobbyWindow must be non-null
			// here; InitializeMediator's null check covers only the panel itself.
			LobbySettingsPanelMediator          = InitializeMediator<SettingsPanelMediator>(_uiManager.LobbyWindow.SettingsPanel);
			
			InGameWindowMediator            = InitializeMediator<InGameWindowMediator>(_uiManager.InGameWindow);
			
			// Same rule as the lobby settings panel: InGameWindow must exist before its
			// SettingsPanel can be read.
			InGameSettingsPanelMediator         = InitializeMediator<SettingsPanelMediator>(_uiManager.InGameWindow.SettingsPanel);
			
			LoadingWindowMediator           = InitializeMediator<LoadingWindowMediator>(_uiManager.LoadingWindow);
			
			ResourcesPanelMediator          = InitializeMediator<ResourcesPanelMediator>(_uiManager.ResourcesPanel);
			CheatsPanelMediator             = InitializeMediator<CheatsPanelMediator>(_uiManager.CheatsPanel);
			
			LevelTargetPopupMediator   		= InitializeMediator<LevelTargetPopupMediator>(_uiManager.LevelTargetPopup);
			OutOfMovesPopupMediator   		= InitializeMediator<OutOfMovesPopupMediator>(_uiManager.OutOfMovesPopup);
			GetLivesPopupMediator           = InitializeMediator<GetLivesPopupMediator>(_uiManager.GetLivesPopup);
			
			InGameMessageStripMediator  = InitializeMediator<InGameMessageStripMediator>(_uiManager.InGameMessageStrip);
			GoalReinforcementStripMediator = InitializeMediator<GoalReinforcementStripMediator>(_uiManager.GoalReinforcementStrip);
			
			ShopPopupMediator          = InitializeMediator<ShopPopupMediator>(_uiManager.ShopPopup);
			ViberConnectPopupMediator          = InitializeMediator<ViberConnectPopupMediator>(_uiManager.ViberConnectPopup);
			QuitLevelPopupMediator          = InitializeMediator<QuitLevelPopupMediator>(_uiManager.QuitLevelPopup);
			QuitGamePopupMediator          = InitializeMediator<QuitGamePopupMediator>(_uiManager.QuitGamePopup);
			RateUsPopupMediator         = InitializeMediator<RateUsPopupMediator>(_uiManager.RateUsPopup);
			NoInternetConnectionPopupMediator = InitializeMediator<NoInternetConnectionPopupMediator>(_uiManager.NoInternetConnectionPopup);
			RewardPopupMediator         = InitializeMediator<RewardPopupMediator>(_uiManager.RewardPopup);
			InboxMessagesPopupMediator         = InitializeMediator<InboxMessagesPopupMediator>(_uiManager.InboxMessagesPopup);
			SocialActivityPopupMediator         = InitializeMediator<SocialActivityPopupMediator>(_uiManager.SocialActivityPopup);
			InviteConfirmPopupMediator         = InitializeMediator<InviteConfirmPopupMediator>(_uiManager.InviteConfirmPopup);
			BeatedFriendsPopupMediator         = InitializeMediator<BeatedFriendsPopupMediator>(_uiManager.BeatedFriendsPopup);
			NewRecordPopupMediator         = InitializeMediator<NewRecordPopupMediator>(_uiManager.NewRecordPopup);
			DailyBonusPopupMediator         = InitializeMediator<DailyBonusPopupMediator>(_uiManager.DailyBonusPopup);
			PowerupPurchasePopupMediator         = InitializeMediator<PowerupPurchasePopupMediator>(_uiManager.PowerupPurchasePopup);
			PurchaseSuccessPopupMediator         = InitializeMediator<PurchaseSuccessPopupMediator>(_uiManager.PurchaseSuccessPopup);
			PurchaseFailedPopupMediator         = InitializeMediator<PurchaseFailedPopupMediator>(_uiManager.PurchaseFailedPopup);
			TutorialPopupMediator         = InitializeMediator<TutorialPopupMediator>(_uiManager.TutorialPopup);
			VideoAdvertisementNoOffersPopupMediator         = InitializeMediator<VideoAdvertisementNoOffersPopupMediator>(_uiManager.VideoAdvertisementNoOffersPopup);
			VideoAdvertisementSuccessPopupMediator         = InitializeMediator<VideoAdvertisementSuccessPopupMediator>(_uiManager.VideoAdvertisementSuccessPopup);
			LoadingPopupMediator         = InitializeMediator<LoadingPopupMediator>(_uiManager.LoadingPopup);
			ContentLockerPopupMediator         = InitializeMediator<ContentLockerPopupMediator>(_uiManager.ContentLockerPopup);
			AskFriendsPopupMediator         = InitializeMediator<AskFriendsPopupMediator>(_uiManager.AskFriendsPopup);
			InformationPopupMediator         = InitializeMediator<InformationPopupMediator>(_uiManager.InformationPopup);
			ForceToUpdatePopupMediator         = InitializeMediator<ForceToUpdatePopupMediator>(_uiManager.ForceToUpdatePopup);
		}

		/// <summary>
		/// Releases each of the 37 mediators created by AddMediators exactly once, in an order that
		/// differs from creation but covers the same set; null fields are skipped by
		/// ReleaseMediator.
		/// </summary>
		private void ReleaseMediators()
		{
			ReleaseMediator(MenuWindowMediator);
			ReleaseMediator(LobbyWindowMediator);
			ReleaseMediator(LobbySettingsPanelMediator);
			ReleaseMediator(InGameWindowMediator);
			ReleaseMediator(InGameSettingsPanelMediator);
			ReleaseMediator(LoadingWindowMediator);
			ReleaseMediator(ResourcesPanelMediator);
			ReleaseMediator(CheatsPanelMediator);
			ReleaseMediator(LevelTargetPopupMediator);
			ReleaseMediator(OutOfMovesPopupMediator);
			ReleaseMediator(GetLivesPopupMediator);
			ReleaseMediator(ShopPopupMediator);
			ReleaseMediator(ViberConnectPopupMediator);
			ReleaseMediator(QuitLevelPopupMediator);
			ReleaseMediator(QuitGamePopupMediator);
			ReleaseMediator(RateUsPopupMediator);
			ReleaseMediator(NoInternetConnectionPopupMediator);
			ReleaseMediator(InGameMessageStripMediator);
			ReleaseMediator(GoalReinforcementStripMediator);
			ReleaseMediator(RewardPopupMediator);
			ReleaseMediator(InboxMessagesPopupMediator);
			ReleaseMediator(SocialActivityPopupMediator);
			ReleaseMediator(InviteConfirmPopupMediator);
			ReleaseMediator(BeatedFriendsPopupMediator);
			ReleaseMediator(NewRecordPopupMediator);
			ReleaseMediator(DailyBonusPopupMediator);
			ReleaseMediator(PowerupPurchasePopupMediator);
			ReleaseMediator(PurchaseSuccessPopupMediator);
			ReleaseMediator(PurchaseFailedPopupMediator);
			ReleaseMediator(TutorialPopupMediator);
			ReleaseMediator(VideoAdvertisementNoOffersPopupMediator);
			ReleaseMediator(VideoAdvertisementSuccessPopupMediator);
			ReleaseMediator(LoadingPopupMediator);
			ReleaseMediator(ContentLockerPopupMediator);
			ReleaseMediator(AskFriendsPopupMediator);
			ReleaseMediator(InformationPopupMediator);
			ReleaseMediator(ForceToUpdatePopupMediator);

			// Once every mediator is released, the fields are nulled, so until the next Initialize
			// they read null rather than a released mediator.
			MenuWindowMediator              = null;
			
			LobbyWindowMediator             = null;
			LobbySettingsPanelMediator          = null;
			
			InGameWindowMediator            = null;
			InGameSettingsPanelMediator         = null;
			
			LoadingWindowMediator           = null;
			
			ResourcesPanelMediator          = null;
			CheatsPanelMediator             = null;
			
			LevelTargetPopupMediator   		= null;
			OutOfMovesPopupMediator   		= null;
			GetLivesPopupMediator    		= null;
			ShopPopupMediator        		= null;
			ViberConnectPopupMediator        		= null;
			QuitLevelPopupMediator        		= null;
			QuitGamePopupMediator        		= null;
			RateUsPopupMediator       		= null;
			NoInternetConnectionPopupMediator= null;
			RewardPopupMediator       		= null;
			InboxMessagesPopupMediator       		= null;
			SocialActivityPopupMediator       		= null;
			InviteConfirmPopupMediator       		= null;
			BeatedFriendsPopupMediator       		= null;
			NewRecordPopupMediator       		= null;
			DailyBonusPopupMediator       		= null;
			PowerupPurchasePopupMediator       		= null;
			PurchaseSuccessPopupMediator       		= null;
			PurchaseFailedPopupMediator       		= null;
			TutorialPopupMediator       		= null;
			VideoAdvertisementNoOffersPopupMediator       		= null;
			VideoAdvertisementSuccessPopupMediator       		= null;
			LoadingPopupMediator       		= null;
			ContentLockerPopupMediator       		= null;
			AskFriendsPopupMediator       		= null;
			InformationPopupMediator       		= null;
			ForceToUpdatePopupMediator       		= null;
			
			InGameMessageStripMediator  	= null;
			GoalReinforcementStripMediator  	= null;
		}
		
		#endregion

		#region Popups

		/// <summary>
		/// SetType is applied before Show, so the popup is already configured when the manager
		/// displays it; returning the popup lets the caller keep working with it.
		/// </summary>
		public LevelTargetPopup ShowLevelTargetPopup(LevelTargetPopupType levelTargetPopupType)
		{
			LevelTargetPopup popup = _uiManager.LevelTargetPopup;
			popup.SetType(levelTargetPopupType);
			Show(popup);

			return popup;
		}

		/// <summary>
		/// Parameterless helpers like this one only fetch the view from the manager, show it and
		/// return it.
		/// </summary>
		public OutOfMovesPopup ShowOutOfMovesPopup()
		{
			OutOfMovesPopup popup = _uiManager.OutOfMovesPopup;
			Show(popup);

			return popup;
		}

		public GetLivesPopup ShowGetLivesPopup()
		{
			GetLivesPopup popup = _uiManager.GetLivesPopup;
			Show(popup);

			return popup;
		}

		public ShopPopup ShowShopPopup()
		{
			ShopPopup popup = _uiManager.ShopPopup;
			Show(popup);

			return popup;
		}

		public ViberConnectPopup ShowViberConnectPopup(ViberConnectPopupType viberConnectPopupType)
		{
			ViberConnectPopup popup = _uiManager.ViberConnectPopup;
			popup.SetType(viberConnectPopupType);
			Show(popup);

			return popup;
		}

		/// <summary>
		/// Uses Setup rather than SetType, but keeps the same order: configure, then show.
		/// </summary>
		public QuitLevelPopup ShowQuitLevelPopup(QuitLevelPopupType quitLevelPopupType)
		{
			QuitLevelPopup popup = _uiManager.QuitLevelPopup;
			popup.Setup(quitLevelPopupType);
			Show(popup);

			return popup;
		}

		public RateUsPopup ShowRateUsPopup()
		{
			RateUsPopup popup = _uiManager.RateUsPopup;
			Show(popup);

			return popup;
		}

		public NoInternetConnectionPopup ShowNoInternetConnectionPopup()
		{
			NoInternetConnectionPopup popup = _uiManager.NoInternetConnectionPopup;
			Show(popup);

			return popup;
		}

		public InboxMessagesPopup ShowInboxMessagesPopup()
		{
			InboxMessagesPopup popup = _uiManager.InboxMessagesPopup;
			Show(popup);

			return popup;
		}

		public SocialActivityPopup ShowSocialActivityPopup()
		{
			SocialActivityPopup popup = _uiManager.SocialActivityPopup;
			Show(popup);

			return popup;
		}

		public PowerupPurchasePopup ShowPowerupPurchasePopup()
		{
			PowerupPurchasePopup popup = _uiManager.PowerupPurchasePopup;
			Show(popup);

			return popup;
		}

		public PurchaseSuccessPopup ShowPurchaseSuccessPopup()
		{
			PurchaseSuccessPopup popup = _uiManager.PurchaseSuccessPopup;
			Show(popup);

			return popup;
		}

		public PurchaseFailedPopup ShowPurchaseFailedPopup()
		{
			PurchaseFailedPopup popup = _uiManager.PurchaseFailedPopup;
			Show(popup);

			return popup;
		}

		/// <summary>
		/// The RewardPopupTypes value is applied with SetType before the popup is shown.
		/// </summary>
		public RewardPopup ShowRewardPopup(RewardPopupTypes type)
		{
			RewardPopup popup = _uiManager.RewardPopup;
			popup.SetType(type);
			Show(popup);

			return popup;
		}

		public VideoAdvertisementNoOffersPopup ShowVideoAdvertisementNoOffersPopup()
		{
			VideoAdvertisementNoOffersPopup popup = _uiManager.VideoAdvertisementNoOffersPopup;
			Show(popup);

			return popup;
		}

		/// <summary>
		/// lifesAmount goes straight to SetLifesAmount with no range check here; for example, 1 is
		/// set on the popup before Show is called.
		/// </summary>
		public VideoAdvertisementSuccessPopup ShowVideoAdvertisementSuccessPopup(int lifesAmount)
		{
			VideoAdvertisementSuccessPopup popup = _uiManager.VideoAdvertisementSuccessPopup;
			popup.SetLifesAmount(lifesAmount);
			Show(popup);

			return popup;
		}

		/// <summary>
		/// The three strings are passed to Setup unchanged, so any localization must happen before
		/// this call.
		/// </summary>
		public InformationPopup ShowInformationPopup(string title, string description, string buttonText)
		{
			InformationPopup popup = _uiManager.InformationPopup;
			popup.Setup(title, description, buttonText);
			Show(popup);

			return popup;
		}

		public ForceToUpdatePopup ShowForceToUpdatePopup()
		{
			ForceToUpdatePopup popup = _uiManager.ForceToUpdatePopup;
			Show(popup);

			return popup;
		}

		#endregion

		#region Blockers

		/// <summary>
		/// ShowLoadingPopup and HideLoadingPopup both read the same manager property, which is why
		/// the hide method needs no argument.
		/// </summary>
		public LoadingPopup ShowLoadingPopup()
		{
			LoadingPopup blocker = _uiManager.LoadingPopup;
			Show(blocker);

			return blocker;
		}

		/// <summary>
		/// Hides whatever the manager currently holds as LoadingPopup, whether or not
		/// ShowLoadingPopup was called first.
		/// </summary>
		public void HideLoadingPopup()
		{
			LoadingPopup blocker = _uiManager.LoadingPopup;
			Hide(blocker);
		}

		#endregion

		#region Strips

		/// <summary>
		/// The strip is typed with SetType before Show, matching the typed popup helpers.
		/// </summary>
		public InGameMessageStrip ShowMessageStrip(InGameMessageStripType messageStripType)
		{
			InGameMessageStrip messageStrip = _uiManager.InGameMessageStrip;
			messageStrip.SetType(messageStripType);
			Show(messageStrip);

			return messageStrip;
		}
		#endregion

		#region Dialogs

		/// <summary>
		/// Shows the panel unconditionally; ToggleCheatsPanelVisibility below chooses between
		/// showing and hiding.
		/// </summary>
		public CheatsPanel ShowCheatsPanel()
		{
			CheatsPanel dialog = _uiManager.CheatsPanel;
			Show(dialog);

			return dialog;
		}

		#endregion
		
		#region Playing with popups

		/// <summary>
		/// These four methods forward to the manager's popup tracking and add no logic of their
		/// own.
		/// </summary>
		public bool HasOpenedPopups()
		{
			return _uiManager.HasOpenedPopups();
		}

		public void HideCurrentPopup()
		{
			_uiManager.HideCurrentPopup();
		}

		public UIPopupView GetCurrentPopup()
		{
			return _uiManager.GetCurrentPopup();
		}
		
		/// <summary>
		/// Forwards to UIManager.HideCurrentPopups, a separate method from the HideCurrentPopup
		/// forwarded above.
		/// </summary>
		public void HideCurrentPopups()
		{
			_uiManager.HideCurrentPopups();
		}

		#endregion

		#region Other methods
		
		/// <summary>
		/// Chooses by the panel's IsVisible: a visible panel is hidden, otherwise it is shown;
		/// either way the panel is returned so the caller can inspect it.
		/// </summary>
		public CheatsPanel ToggleCheatsPanelVisibility()
		{
			CheatsPanel panel = _uiManager.CheatsPanel;

			if (panel.IsVisible())
			{
				Hide(panel);
			}
			else
			{
				Show(panel);
			}

			return panel;
		}

//		Viber dialog methods:
		public void ShowViberGuestLogin1Dialog(Action<MNDialogResult> completeCallback)
		{
			// Each of the three two-button methods reads four localized strings (title,
			// description and two button labels) and builds a MobileNativeDialog from them; they
			// differ only in the AppTexts keys used.
			string title = _appInject.LocalizationService.Get(AppTexts.ViberGuestLogin1_Title);
			string desc = _appInject.LocalizationService.Get(AppTexts.ViberGuestLogin1_Desc);
			string button1 = _appInject.LocalizationService.Get(AppTexts.ViberGuestLogin1_ButtonGuest);
			string button2 = _appInject.LocalizationService.Get(AppTexts.ViberGuestLogin1_ButtonLogin);
			// The dialog is held only in a local and the method returns nothing, so results reach
			// the caller only through completeCallback.
			MobileNativeDialog dialog = new MobileNativeDialog(title, desc, button1, button2);
			// Assigned after construction; completeCallback is the handler for the MNDialogResult.
			dialog.OnComplete = completeCallback;
		}

		public void ShowViberGuestLogin2Dialog(Action<MNDialogResult> completeCallback)
		{
			// Same steps as the method above, using the ViberGuestLogin2 texts.
			string title = _appInject.LocalizationService.Get(AppTexts.ViberGuestLogin2_Title);
			string desc = _appInject.LocalizationService.Get(AppTexts.ViberGuestLogin2_Desc);
			string button1 = _appInject.LocalizationService.Get(AppTexts.ViberGuestLogin2_ButtonGuest);
			string button2 = _appInject.LocalizationService.Get(AppTexts.ViberGuestLogin2_ButtonLogin);
			MobileNativeDialog dialog = new MobileNativeDialog(title, desc, button1, button2);
			dialog.OnComplete = completeCallback;
		}
		
		public void ShowNoViberDialog(Action<MNDialogResult> completeCallback)
		{
			// Same steps again, with the NoViberPopup texts.
			string title = _appInject.LocalizationService.Get(AppTexts.NoViberPopup_Title);
			string desc = _appInject.LocalizationService.Get(AppTexts.NoViberPopup_Desc);
			string button1 = _appInject.LocalizationService.Get(AppTexts.NoViberPopup_Button1);
			string button2 = _appInject.LocalizationService.Get(AppTexts.NoViberPopup_Button2);
			MobileNativeDialog dialog = new MobileNativeDialog(title, desc, button1, button2);
			dialog.OnComplete = completeCallback;
		}
		
		/// <summary>
		/// Builds a one-button MobileNativeMessage instead of a two-button dialog, from three
		/// localized strings.
		/// </summary>
		public void ShowMessageErrorDialog()
		{
			string title = _appInject.LocalizationService.Get(AppTexts.FriendMessageError_Title);
			string desc = _appInject.LocalizationService.Get(AppTexts.FriendMessageError_Desc);
			string button = _appInject.LocalizationService.Get(AppTexts.FriendMessageError_Button);
			MobileNativeMessage dialog = new MobileNativeMessage(title, desc, button);
			// No completion handler is attached, and the method takes no callback parameter.
			dialog.OnComplete = null;
		}
		
		/// <summary>
		/// Same shape as ShowMessageErrorDialog, using the FriendInviteError texts.
		/// </summary>
		public void ShowInviteErrorDialog()
		{
			string title = _appInject.LocalizationService.Get(AppTexts.FriendInviteError_Title);
			string desc = _appInject.LocalizationService.Get(AppTexts.FriendInviteError_Desc);
			string button = _appInject.LocalizationService.Get(AppTexts.FriendInviteError_Button);
			MobileNativeMessage dialog = new MobileNativeMessage(title, desc, button);
			dialog.OnComplete = null;
		}
		
		/// <summary>
		/// Dismisses through MNP.DismissDialog; it touches neither the UIManager views nor the
		/// popup stack.
		/// </summary>
		public void HideDialog()
		{
			MNP.DismissDialog();
		}

		#endregion

		#region Other methods
		
		/// <summary>
		/// Generic helper used for every mediator: adds a T component to the view's GameObject and
		/// initializes it.
		/// </summary>
		private T InitializeMediator<T>(UIViewBase view) where T : MediatorBase
		{
			// A missing view yields a null mediator instead of an exception, which is why
			// ReleaseMediator has to tolerate null.
			if (view == null)
			{
				return null;
			}

			T mediator = view.gameObject.AddComponent<T>();
			// Called right after AddComponent, so each mediator is set up before AddMediators
			// moves on to the next view.
			mediator.Initialize();

			return mediator;
		}

		private void ReleaseMediator(MediatorBase mediator)
		{
			// A null here comes from InitializeMediator skipping a missing view; returning early
			// keeps ReleaseMediators going when some views were absent.
			if (mediator == null)
			{
				return;
			}

			// Only Release is called; the component itself is not removed from its GameObject
			// here.
			mediator.Release();
		}

		#endregion
	}
}
