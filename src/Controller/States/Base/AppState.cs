/*
 * Adds a back-button listener while a state is set up and removes it on clear; by default the back
 * button shows the quit-game popup, and subclasses can override App_BackButtonPressed.
 */
using Modules.App.Controller.States.Base;

namespace Modules.App.Controller.States.Base
{
	public abstract class AppState : StateBase
	{
		protected AppState() : base()
		{

		}

		protected override void Setup()
		{
			_appInject.BackButtonPressedSignal.AddListener(App_BackButtonPressed);
		}

		protected override void Clear()
		{
			_appInject.BackButtonPressedSignal.RemoveListener(App_BackButtonPressed);
		}

		protected virtual void App_BackButtonPressed()
		{
			var uiService = _appInject.UIService;
			uiService.Show(uiService.QuitGamePopup);
		}
	}
}
