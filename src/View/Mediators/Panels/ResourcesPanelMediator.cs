/*
 * Keeps the top resource bar's life, coin and social point readouts and the life-restore countdown
 * in step with the player model, but only while the panel is shown. Showing fills every value and
 * subscribes to the change signals and the timer event, and Hided removes the same four
 * subscriptions. The add buttons lead into popups that are gated by connection and authorization
 * checks. Clicking the coins icon opens the cheats panel when cheats are available.
 */
using Modules.App.Data.Users;
using Modules.App.Services.Const;
using Modules.App.Services.Error;
using Modules.App.Services.Viber.Type;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Panels;
using Modules.App.View.UI.Popups;
using System;

namespace Modules.App.View.Mediators.Panels
{
	public class ResourcesPanelMediator : PanelViewMediator
	{
		private ResourcesPanel _resourcesPanel;

		/// <summary>
		/// Read through the model on each access, so it always reflects whichever player is current
		/// at that moment.
		/// </summary>
		private Player _currentPlayer => _appInject.PlayerModel.CurrentPlayer;

		protected override void Activation()
		{
			_resourcesPanel = (ResourcesPanel)_view;
			_resourcesPanel.Showing += ResourcesPanel_Showing;
			_resourcesPanel.Hided += ResourcesPanel_Hided;
			_resourcesPanel.AddLifesButtonClicked += ResourcesPanel_AddLifesClicked;
			_resourcesPanel.AddCoinsButtonClicked += ResourcesPanel_AddCoinsClicked;
			_resourcesPanel.AddSocialPointsButtonClicked += ResourcesPanel_AddSocialPointsClicked;
			_resourcesPanel.CoinsIconClicked += ResourcePanel_CoinsIconClicked;
		}

		protected override void Deactivation()
		{
			_resourcesPanel.Showing -= ResourcesPanel_Showing;
			_resourcesPanel.Hided -= ResourcesPanel_Hided;
			_resourcesPanel.AddLifesButtonClicked -= ResourcesPanel_AddLifesClicked;
			_resourcesPanel.AddCoinsButtonClicked -= ResourcesPanel_AddCoinsClicked;
			_resourcesPanel.AddSocialPointsButtonClicked -= ResourcesPanel_AddSocialPointsClicked;
			_resourcesPanel.CoinsIconClicked -= ResourcePanel_CoinsIconClicked;
			_resourcesPanel = null;
		}

		/// <summary>
		/// The add-lives button is enabled only when the client service reports no lives left.
		/// </summary>
		private void ResourcesPanel_Showing()
		{
			bool num = _appInject.ClientService.HasLifes();
			DateTime timer = _appInject.ClientService.UpdateTimerProgress();
			_resourcesPanel.SetLifesCount(_currentPlayer.Lifes);
			_resourcesPanel.SetNextLifeRestoringTime(GetTimerText(timer));
			_resourcesPanel.SetAddLifesButtonEnable(!num);
			_resourcesPanel.SetCoinsCount(_currentPlayer.Coins);
			_resourcesPanel.SetSocialPointsCount(_currentPlayer.SocialPoints);
			_appInject.PlayerLifesChangedSignal.AddListener(Player_LifesChanged);
			_appInject.PlayerCoinsChangedSignal.AddListener(Player_CoinsChanged);
			_appInject.PlayerSocialPointsChangedSignal.AddListener(Player_SocialPointsChanged);
			_appInject.ClientService.UpdateTimerOfLifes += UpdateTimerOfLife;
		}

		private void ResourcesPanel_Hided()
		{
			_appInject.PlayerLifesChangedSignal.RemoveListener(Player_LifesChanged);
			_appInject.PlayerCoinsChangedSignal.RemoveListener(Player_CoinsChanged);
			_appInject.PlayerSocialPointsChangedSignal.RemoveListener(Player_SocialPointsChanged);
			_appInject.ClientService.UpdateTimerOfLifes -= UpdateTimerOfLife;
		}

		private void ResourcesPanel_AddLifesClicked()
		{
			_appInject.SoundService.PlayClickSfx();
			_appInject.UIService.ShowGetLivesPopup();
		}

		private void ResourcesPanel_AddCoinsClicked()
		{
			_appInject.SoundService.PlayClickSfx();
			// There are two failure paths. A failed connection check, or an authorization failure
			// with NetworkNoConnection, shows the no-internet popup, and any other authorization
			// error shows the generic error dialog.
			_appInject.ConnectionService.CheckConnection(delegate
			{
				ResourcesPanel_CheckAndAuthorization(delegate
				{
					_appInject.UIService.ShowShopPopup();
				}, delegate(AppErrorStatus error)
				{
					if (error == AppErrorStatus.NetworkNoConnection)
					{
						_appInject.UIService.ShowNoInternetConnectionPopup();
					}
					else
					{
						_appInject.UIService.ShowMessageErrorDialog();
					}
				});
			}, delegate
			{
				_appInject.UIService.ShowNoInternetConnectionPopup();
			});
		}

		/// <summary>
		/// Continues at once if an auth key is already held. Otherwise it logs in according to the
		/// Viber session type. After a login, onComplete runs only if that login left an auth key,
		/// with the offline-authorization signal dispatched first. Session types other than Guest
		/// and Viber fail immediately with UnknowApplicationError.
		/// </summary>
		private void ResourcesPanel_CheckAndAuthorization(Action onComplete, Action<AppErrorStatus> onFail)
		{
			if (_appInject.ServerCommands.HasAuthKey())
			{
				onComplete?.Invoke();
				return;
			}
			switch (_appInject.ViberCommands.GetTypeSession())
			{
			case TypeSession.Guest:
				_appInject.ServerCommands.LoginAsGuest(delegate
				{
					if (_appInject.ServerCommands.HasAuthKey())
					{
						_appInject.OfflinePlayerAuthorizationSignal.Dispatch();
						onComplete?.Invoke();
					}
				}, onFail);
				break;
			case TypeSession.Viber:
				_appInject.ServerCommands.LoginAsViber(delegate
				{
					if (_appInject.ServerCommands.HasAuthKey())
					{
						_appInject.OfflinePlayerAuthorizationSignal.Dispatch();
						onComplete?.Invoke();
					}
				}, onFail);
				break;
			default:
				onFail?.Invoke(AppErrorStatus.UnknowApplicationError);
				break;
			}
		}

		/// <summary>
		/// Social activity needs both a working connection and Viber authorization. A missing Viber
		/// auth opens the connect popup instead.
		/// </summary>
		private void ResourcesPanel_AddSocialPointsClicked()
		{
			_appInject.SoundService.PlayClickSfx();
			_appInject.ConnectionService.CheckConnection(delegate
			{
				if (!_appInject.ViberCommands.HasViberAuth())
				{
					_appInject.UIService.ShowViberConnectPopup(ViberConnectPopupType.NoViberConnection);
				}
				else
				{
					_appInject.UIService.ShowSocialActivityPopup();
				}
			}, delegate
			{
				_appInject.UIService.ShowNoInternetConnectionPopup();
			});
		}

		/// <summary>
		/// The cheats panel is opened and closed from here, so in builds where IsCheatsAvailable is
		/// false this click does nothing.
		/// </summary>
		private void ResourcePanel_CoinsIconClicked()
		{
			if (_appInject.CheatsCommands.IsCheatsAvailable())
			{
				_appInject.UIService.ToggleCheatsPanelVisibility();
			}
		}

		/// <summary>
		/// Refreshes the restore timer and the add-button state as well as the count, because
		/// gaining or losing a life can change both.
		/// </summary>
		private void Player_LifesChanged(int lifesCount)
		{
			DateTime timer = _appInject.ClientService.UpdateTimerProgress();
			_resourcesPanel.SetLifesCount(lifesCount);
			_resourcesPanel.SetNextLifeRestoringTime(GetTimerText(timer));
			bool num = _appInject.ClientService.HasLifes();
			_resourcesPanel.SetAddLifesButtonEnable(!num);
		}

		private void Player_CoinsChanged(int coinsCount)
		{
			_resourcesPanel.SetCoinsCount(coinsCount);
		}

		private void Player_SocialPointsChanged(int socialPointsCount)
		{
			_resourcesPanel.SetSocialPointsCount(socialPointsCount);
		}

		private void UpdateTimerOfLife(DateTime timer)
		{
			_resourcesPanel.SetNextLifeRestoringTime(GetTimerText(timer));
		}

		/// <summary>
		/// With full lives the label shows localized text instead of a countdown. Otherwise only
		/// minutes and seconds are formatted, so a timer at 00:04:37 reads "04:37" and any hour
		/// part is dropped.
		/// </summary>
		private string GetTimerText(DateTime timer)
		{
			bool flag = _appInject.ClientService.HasFullLifes();
			return flag ? _appInject.LocalizationService.Get(AppTexts.ResourceLife_LabelFull) : $"{timer:mm:ss}";
		}
	}
}
