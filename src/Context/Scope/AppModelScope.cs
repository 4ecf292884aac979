/*
 * Holds the app's model objects. Initialize(AppSettings) constructs every model, gives the
 * settings only to AppModel, then sets the initialized flag and raises OnInitialized. Release
 * releases AppModel and clears every field. The settings arrive as an argument, so this is an
 * overload rather than an override of the parameterless Initialize used by the other scopes.
 */
namespace Modules.App.Context.Scope
{
    using Common.Tools.Signal.Impl;

    using Modules.App.Context.Scope.Base;
    using Modules.App.Data.Settings;
    using Modules.App.Models;

    public class AppModelScope : AppScopeBase
    {
        #region variables

        public AppModel AppModel;
        public PlayerModel PlayerModel;
        public StoreModel StoreModel;
        public RewardModel RewardModel;
        public PowerUpModel PowerUpModel;
        public LevelModel LevelModel;
        public AssetModel AssetModel;
        public JourneyModel JourneyModel;
        /// <summary>
        /// MessageModel is created and held here like the rest, but the context facade has no
        /// property for it, so only this field exposes it.
        /// </summary>
        public MessageModel MessageModel;
        public FriendsModel FriendsModel;
        public TipsModel TipsModel;
        public TutorialModel TutorialModel;
        public RateUsModel RateUsModel;
        public SocialModel SocialModel;
        public InGameModel InGameModel;
        public EnvironmentModel EnvironmentModel;
        public StaticModel StaticModel;
        public GiftsModel GiftsModel;
        public ConnectionModel ConnectionModel;
        public LoadingStatusModel LoadingStatusModel;

        #endregion
        #region class methods

        public AppModelScope(AppContext appContext) : base(appContext) { }

        public void Initialize(AppSettings appSettings)
        {
            AppModel = new AppModel();
            PlayerModel = new PlayerModel();
            StoreModel = new StoreModel();
            RewardModel = new RewardModel();
            PowerUpModel = new PowerUpModel();
            LevelModel = new LevelModel(120);
            AssetModel = new AssetModel();
            JourneyModel = new JourneyModel();
            MessageModel = new MessageModel();
            FriendsModel = new FriendsModel();
            TipsModel = new TipsModel();
            TutorialModel = new TutorialModel();
            RateUsModel = new RateUsModel();
            SocialModel = new SocialModel();
            InGameModel = new InGameModel();
            EnvironmentModel = new EnvironmentModel();
            StaticModel = new StaticModel();
            GiftsModel = new GiftsModel();
            ConnectionModel = new ConnectionModel();
            LoadingStatusModel = new LoadingStatusModel();

            // Every model exists before AppModel.Initialize runs. AppModel is the only one given
            // the settings or any setup call; the others are used as freshly constructed.
            AppModel.Initialize(appSettings);

            _isInitialized = true;

            OnInitialized();
        }

        public override void Release()
        {
            // AppModel is the only model with a Release call here. The others are just dropped by
            // nulling their fields.
            AppModel.Release();

            AppModel = null;
            PlayerModel = null;
            StoreModel = null;
            RewardModel = null;
            PowerUpModel = null;
            LevelModel = null;
            AssetModel = null;
            JourneyModel = null;
            MessageModel = null;
            FriendsModel = null;
            TipsModel = null;
            TutorialModel = null;
            RateUsModel = null;
            SocialModel = null;
            InGameModel = null;
            EnvironmentModel = null;
            StaticModel = null;
            GiftsModel = null;
            ConnectionModel = null;
            LoadingStatusModel = null;
        }

        #endregion
    }
}
