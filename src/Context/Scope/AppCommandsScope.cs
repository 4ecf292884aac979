/*
 * Owns the app's command groups. Initialize creates each group, calls its Initialize, then marks
 * the scope initialized and raises the base notification. Release releases every group, clears the
 * fields and then hands off to the base release. Groups are constructed one at a time in a fixed
 * order, so while one group's Initialize runs, the groups after it are still null here.
 */
namespace Modules.App.Context.Scope
{
    using Modules.App.Context.Scope.Base;
    using Modules.App.Controller.Commands;

    public class AppCommandsScope : AppScopeBase
    {
        #region variables

        /// <summary>
        /// Public fields written only by this scope. They stay null until Initialize runs and
        /// return to null after Release.
        /// </summary>
        public CheatsCommands CheatsCommands;
        public CoinsCommands CoinsCommands;
        public PowerupsCommands PowerupsCommands;
        public RewardsCommands RewardsCommands;
        public SettingsCommands SettingsCommands;
        public SocialCommands SocialCommands;
        public ViberCommands ViberCommands;
        public ServerCommands ServerCommands;
        public LevelsCommands LevelsCommands;
        public PurchasesCommands PurchasesCommands;
        public TutorialCommands TutorialCommands;
        public PlayerCommands PlayerCommands;
        public AnalyticsCommands AnalyticsCommands;
        public StaticCommands StaticCommands;
        public LogCommands LogCommands;

        #endregion
        #region class methods

        /// <summary>
        /// The context is passed on to the base class. Nothing is created until Initialize.
        /// </summary>
        public AppCommandsScope(AppContext appContext) : base(appContext) { }

        public override void Initialize()
        {
            CheatsCommands = new CheatsCommands();
            CheatsCommands.Initialize();
            CoinsCommands = new CoinsCommands();
            CoinsCommands.Initialize();
            PowerupsCommands = new PowerupsCommands();
            PowerupsCommands.Initialize();
            RewardsCommands = new RewardsCommands();
            RewardsCommands.Initialize();
            SettingsCommands = new SettingsCommands();
            SettingsCommands.Initialize();
            SocialCommands = new SocialCommands();
            SocialCommands.Initialize();
            ViberCommands = new ViberCommands();
            ViberCommands.Initialize();
            ServerCommands = new ServerCommands();
            ServerCommands.Initialize();
            LevelsCommands = new LevelsCommands();
            LevelsCommands.Initialize();
            PurchasesCommands = new PurchasesCommands();
            PurchasesCommands.Initialize();
            TutorialCommands = new TutorialCommands();
            TutorialCommands.Initialize();
            PlayerCommands = new PlayerCommands();
            PlayerCommands.Initialize();
            AnalyticsCommands = new AnalyticsCommands();
            AnalyticsCommands.Initialize();
            StaticCommands = new StaticCommands();
            StaticCommands.Initialize();
            LogCommands = new LogCommands();
            LogCommands.Initialize();

            // The flag is set only after all fifteen groups have initialized. An exception in any
            // group's Initialize leaves it false and skips OnInitialized.
            _isInitialized = true;

            OnInitialized();
        }

        public override void Release()
        {
            // Release assumes Initialize ran. A group that is still null makes its Release call
            // throw, and the groups after it are then neither released nor cleared.
            CheatsCommands.Release();
            CoinsCommands.Release();
            PowerupsCommands.Release();
            RewardsCommands.Release();
            SettingsCommands.Release();
            SocialCommands.Release();
            ViberCommands.Release();
            ServerCommands.Release();
            LevelsCommands.Release();
            PurchasesCommands.Release();
            TutorialCommands.Release();
            PlayerCommands.Release();
            AnalyticsCommands.Release();
            StaticCommands.Release();
            LogCommands.Release();

            // Fields are cleared only after every group has been released, so no group sees a
            // sibling field as null during its own Release.
            CheatsCommands = null;
            CoinsCommands = null;
            PowerupsCommands = null;
            RewardsCommands = null;
            SettingsCommands = null;
            SocialCommands = null;
            ViberCommands = null;
            ServerCommands = null;
            LevelsCommands = null;
            PurchasesCommands = null;
            TutorialCommands = null;
            PlayerCommands = null;
            AnalyticsCommands = null;
            StaticCommands = null;
            LogCommands = null;

            // The base release runs last, after this scope's own groups are torn down.
            base.Release();
        }

        #endregion
    }
}
