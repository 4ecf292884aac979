using System.Collections;
using Modules.App.Services.Base;
using Modules.App.View.UI.Panels.PopupsPanels.Tutorial;
using Modules.App.View.UI.Popups;
using UnityEngine;

namespace Modules.App.Services.Tutorial
{
	/// <summary>
	/// The arrow of the UI tutorial, which points at buttons outside the game field (buy a booster,
	/// continue, next level). It follows the UI tutorial signals between Setup and Clear and shows
	/// the arrow of the tutorial popup.
	/// </summary>
	public class UITutorialService : ServiceBase
	{
		private TutorialPopup _tutorialPopup;
		private Coroutine _arrowCoroutine;
		private bool _isArrowVisible;

		public void Setup()
		{
			_tutorialPopup = _appInject.UIService.TutorialPopup;

			_appInject.UITutorialPositioningArrowSignal.AddListener(App_UITutorialPositioningArrow);
			_appInject.UITutorialHideArrowSignal.AddListener(App_UITutorialHideArrow);
			_appInject.UITutorialEndedSignal.AddListener(App_UITutorialEnded);
		}

		public void Clear()
		{
			_appInject.UITutorialPositioningArrowSignal.RemoveListener(App_UITutorialPositioningArrow);
			_appInject.UITutorialHideArrowSignal.RemoveListener(App_UITutorialHideArrow);
			_appInject.UITutorialEndedSignal.RemoveListener(App_UITutorialEnded);

			HideArrow();
			_tutorialPopup = null;
		}

		/// <summary>
		/// True from the request to place the arrow, even while it waits for its delay, until it
		/// is hidden.
		/// </summary>
		public bool IsUITutorialArrowVisible()
		{
			return _isArrowVisible;
		}

		/// <summary>
		/// The delay is the length of the animation of the popup that holds the button, so the
		/// arrow is placed once the button stands still. A new request replaces the one waiting.
		/// </summary>
		private void App_UITutorialPositioningArrow(float delay, ArrowPositioningType positioningType, RectTransform target, float rotationAngle)
		{
			StopArrowCoroutine();
			_isArrowVisible = true;
			_arrowCoroutine = _appContext.StartCoroutine(PositioningArrow(delay, positioningType, target, rotationAngle));
		}

		private void App_UITutorialHideArrow()
		{
			HideArrow();
		}

		/// <summary>
		/// The power-up buying step of the in-game tutorial ends with the UI tutorial.
		/// </summary>
		private void App_UITutorialEnded()
		{
			HideArrow();
			if (_appInject.TutorialModel.IsUITutorialEnabled)
			{
				_appInject.GameController.ChangeTutorialStep();
			}
		}

		private IEnumerator PositioningArrow(float delay, ArrowPositioningType positioningType, RectTransform target, float rotationAngle)
		{
			yield return new WaitForSeconds(delay);
			yield return _tutorialPopup.DelayedPositioningArrow(positioningType, target, rotationAngle);
			_arrowCoroutine = null;
		}

		private void HideArrow()
		{
			StopArrowCoroutine();
			_tutorialPopup.SetArrowActive(false);
			_isArrowVisible = false;
		}

		private void StopArrowCoroutine()
		{
			if (_arrowCoroutine != null)
			{
				_appContext.StopCoroutine(_arrowCoroutine);
				_arrowCoroutine = null;
			}
		}
	}
}
