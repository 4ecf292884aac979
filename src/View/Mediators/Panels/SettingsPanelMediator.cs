/*
 * Runs a collapsible settings menu with music and sound toggles that write to stored settings and
 * to the sound service. The stored value is treated as a mute flag: the toggle result is passed to
 * the mute setter, and its negation is shown as the button's enabled state.
 */
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Panels;

namespace Modules.App.View.Mediators.Panels
{
	public class SettingsPanelMediator : PanelViewMediator
	{
		private SettingsPanel _settingsPanel;

		protected override void Activation()
		{
			_settingsPanel = (SettingsPanel)_view;
			_settingsPanel.SettingsButtonClicked += SettingsPanel_SettingsClicked;
			_settingsPanel.MusicButtonClicked += SettingsPanel_MusicClicked;
			_settingsPanel.SoundButtonClicked += SettingsPanel_SoundClicked;
			_settingsPanel.CloseButtonClicked += SettingsPanel_CloseClicked;
		}

		protected override void Deactivation()
		{
			_settingsPanel.SettingsButtonClicked -= SettingsPanel_SettingsClicked;
			_settingsPanel.MusicButtonClicked -= SettingsPanel_MusicClicked;
			_settingsPanel.SoundButtonClicked -= SettingsPanel_SoundClicked;
			_settingsPanel.CloseButtonClicked -= SettingsPanel_CloseClicked;
			_settingsPanel = null;
		}

		/// <summary>
		/// The same button both opens and closes the menu. The toggle states are refreshed only
		/// when it opens, so the menu shows the stored settings each time it appears.
		/// </summary>
		private void SettingsPanel_SettingsClicked()
		{
			_appInject.SoundService.PlayClickSfx();
			if (_settingsPanel.IsSettingsPanelVisible)
			{
				_settingsPanel.HideSettingsPanel();
				return;
			}
			_settingsPanel.ShowSettingsPanel();
			_settingsPanel.SetMusicEnabled(!_appInject.SettingsCommands.GetMusicSettings());
			_settingsPanel.SetSoundEnabled(!_appInject.SettingsCommands.GetSfxSettings());
		}

		/// <summary>
		/// If the toggle returns true, music is muted and the button shows as disabled; if it
		/// returns false, the reverse.
		/// </summary>
		private void SettingsPanel_MusicClicked()
		{
			_appInject.SoundService.PlayClickSfx();
			bool flag = _appInject.SettingsCommands.ToggleMusicSettings();
			_appInject.SoundService.SetMusicMute(flag);
			_settingsPanel.SetMusicEnabled(!flag);
		}

		private void SettingsPanel_SoundClicked()
		{
			_appInject.SoundService.PlayClickSfx();
			bool flag = _appInject.SettingsCommands.ToggleSfxSettings();
			_appInject.SoundService.SetSfxMute(flag);
			_settingsPanel.SetSoundEnabled(!flag);
		}

		/// <summary>
		/// Only plays the click sound. This handler does not hide the menu.
		/// </summary>
		private void SettingsPanel_CloseClicked()
		{
			_appInject.SoundService.PlayClickSfx();
		}
	}
}
