using m3core.v3.type;
using Modules.App.Services.Const;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Strips;

namespace Modules.App.View.Mediators.Strips
{
    /// <summary>
    /// Mediator for the strip that tells the level's goal at its start; InGameState shows and hides
    /// the strip.
    /// </summary>
    public class GoalReinforcementStripMediator : PanelViewMediator
    {
        private GoalReinforcementStrip _goalReinforcementStrip;

        protected override void Activation()
        {
            _goalReinforcementStrip = (GoalReinforcementStrip)_view;
            _goalReinforcementStrip.Showing += GoalReinforcementStrip_Showing;
        }

        protected override void Deactivation()
        {
            _goalReinforcementStrip.Showing -= GoalReinforcementStrip_Showing;
            _goalReinforcementStrip = null;
        }

        private void GoalReinforcementStrip_Showing()
        {
            TypeTarget targetType = _appInject.InGameModel.LevelTarget.type;
            _goalReinforcementStrip.SetTitle(_appInject.LocalizationService.Get(AppTexts.GoalReinforcement_Title));
            _goalReinforcementStrip.SetMessage(_appInject.LocalizationService.Get(GetGoalKey(targetType)));
        }

        /// <summary>
        /// The special recipe is the one that brings elements down to the bottom row.
        /// </summary>
        private static string GetGoalKey(TypeTarget targetType)
        {
            switch (targetType)
            {
                case TypeTarget.CLEAR_FLOOR:
                    return AppTexts.GoalReinforcement_ClearFloor;
                case TypeTarget.RECIPE_SPECIAL:
                    return AppTexts.GoalReinforcement_BottomRow;
                case TypeTarget.RECIPE:
                    return AppTexts.GoalReinforcement_Recipe;
                default:
                    return AppTexts.GoalReinforcement_HighScore;
            }
        }
    }
}
