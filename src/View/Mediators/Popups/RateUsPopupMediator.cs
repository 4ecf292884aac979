/*
 * Mediates the rate-us popup. Its three buttons map to choices: close to Later, rate to Accept and
 * never to Reject, and all of them go through SetRateUs. SetRateUs checks the connection and then
 * sends the choice to the server; on success it logs the analytics action, runs the optional
 * callback and hides the popup. If the server call fails, Later is stored locally with the current
 * time and an information popup reports the failure. With no connection, only the no-internet
 * popup appears and this popup stays open.
 */
using System;
using UnityEngine;
using Modules.App.Data.RateUs;
using Modules.App.Services.Const;
using Modules.App.Services.Network.Data;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class RateUsPopupMediator : PopupViewMediator
    {
        private RateUsPopup _rateUsPopup;
        /// <summary>
        /// Set on each show and read only when the server confirms an accepted choice.
        /// </summary>
        private string _redirectUrl;

        protected override void Activation()
        {
            _rateUsPopup = (RateUsPopup) _view;
            _rateUsPopup.Showing += RateUsPopup_Showing;
            _rateUsPopup.Hiding += RateUsPopup_Hiding;
            _rateUsPopup.CloseButtonClicked += RateUsPopup_CloseClicked;
            _rateUsPopup.RateUsButtonClicked += RateUsPopup_RateUsClicked;
            _rateUsPopup.NeverButtonClicked += RateUsPopup_NeverClicked;
        }

        protected override void Deactivation()
        {
            _rateUsPopup.Showing -= RateUsPopup_Showing;
            _rateUsPopup.Hiding -= RateUsPopup_Hiding;
            _rateUsPopup.CloseButtonClicked -= RateUsPopup_CloseClicked;
            _rateUsPopup.RateUsButtonClicked -= RateUsPopup_RateUsClicked;
            _rateUsPopup.NeverButtonClicked -= RateUsPopup_NeverClicked;
            _rateUsPopup = null;
        }

        private void RateUsPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
            _appInject.AnalyticsService.LogDDNAPopupRateUsShow();
            _redirectUrl = ConstantStatic.GoogleStoreLink;
        }

        private void RateUsPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }

        private void RateUsPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();
            SetRateUs(RateUsChoice.Later);
        }

        private void RateUsPopup_RateUsClicked()
        {
            _appInject.SoundService.PlayClickSfx();
            // The store page opens only after the server has accepted the choice, not on the tap
            // itself.
            SetRateUs(RateUsChoice.Accept, () => { Application.OpenURL(_redirectUrl); });
        }

        private void RateUsPopup_NeverClicked()
        {
            _appInject.SoundService.PlayClickSfx();
            SetRateUs(RateUsChoice.Reject);
        }

        /// <summary>
        /// onComplete defaults to null and is invoked with ?., so the Later and Reject paths simply
        /// pass nothing.
        /// </summary>
        private void SetRateUs(RateUsChoice rateUsChoice, Action onComplete = null)
        {
            _appInject.ConnectionService.CheckConnection(() =>
            {
                _appInject.ServerCommands.SetRateUs(rateUsChoice, () =>
                {
                    _appInject.AnalyticsService.LogDDNAPopupRateUsAction(rateUsChoice);
                    onComplete?.Invoke();
                    _appInject.UIService.Hide(_rateUsPopup);
                }, () =>
                {
                    // On server failure, the local player data records Later whichever button was
                    // tapped.
                    LocalSetRateUsLater();
                    _appInject.UIService.Hide(_rateUsPopup);
                    ShowError();
                });
            }, () =>
            {
                // The rate-us popup is not hidden here, so the player can tap again after
                // reconnecting.
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }

        private void LocalSetRateUsLater()
        {
            _appInject.PlayerCommands.SetRateUs(RateUsChoice.Later);
            // The date comes from DateTime.Now, which is the device's local time.
            _appInject.PlayerCommands.SetPreviousRateusShowingDate(DateTime.Now);
        }

        private void ShowError()
        {
            string title = _appInject.LocalizationService.Get(AppTexts.InformationPopup_RateUsFail_Title);
            string text = _appInject.LocalizationService.Get(AppTexts.InformationPopup_RateUsFail_Description);
            string button = _appInject.LocalizationService.Get(AppTexts.InformationPopup_RateUsFail_Button);
            _appInject.UIService.ShowInformationPopup(title, text, button);
        }
    }
}
