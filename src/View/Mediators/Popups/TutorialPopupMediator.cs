/*
 * Connects the tutorial popup's show, hide and next-button events to sound effects and nothing
 * else. Activation subscribes the three handlers on the cast view, and Deactivation detaches them
 * before dropping the reference. No tutorial state is read or changed here.
 */
using Modules.App.View.Mediators.Base;

using UnityEngine;

using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class TutorialPopupMediator : PopupViewMediator
    {
        private TutorialPopup _tutorialPopup;
        
        protected override void Activation()
        {
            _tutorialPopup = (TutorialPopup) _view;
            _tutorialPopup.Showing += TutorialPopup_Showing;
            _tutorialPopup.Hiding += TutorialPopup_Hiding;
            _tutorialPopup.NextButtonClicked += TutorialPopup_NextClicked;
        }

        protected override void Deactivation()
        {
            _tutorialPopup.Showing -= TutorialPopup_Showing;
            _tutorialPopup.Hiding -= TutorialPopup_Hiding;
            _tutorialPopup.NextButtonClicked -= TutorialPopup_NextClicked;
            // Nulled only after the handlers are detached, since unsubscribing needs the instance.
            _tutorialPopup = null;
        }

        private void TutorialPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
            
        }

        private void TutorialPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }
        
        private void TutorialPopup_NextClicked()
        {
           _appInject.SoundService.PlayClickSfx();
        }
    }
}
