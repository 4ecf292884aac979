/*
 * Stores and reads the sound-effect, music and camera preferences, all held in one SqlSetting
 * record that the SQL game service keeps. Every getter and setter goes through GetSetting. Each
 * setter changes one field, writes the whole record back and then dispatches that setting's change
 * signal with the new value.
 */
using Modules.App.Controller.Commands.Base;
using Modules.App.Services.SQLite.Wrap;

namespace Modules.App.Controller.Commands
{
    public class SettingsCommands : CommandsBase
    {
        public SettingsCommands()
        {
        }

        /// <summary>
        /// Returns the stored record. On first use it builds a new SqlSetting with default values
        /// and saves it, so callers never get null and later reads find a stored record.
        /// </summary>
        private SqlSetting GetSetting()
        {
            SqlSetting setting = _appInject.SQLGameService.GetSetting();
            if (setting == null)
            {
                setting = new SqlSetting();
                _appInject.SQLGameService.UpdateSetting(setting);
            }
            return setting;
        }

        public bool GetSfxSettings()
        {
            return GetSetting().sfxSettings;
        }

        public bool GetMusicSettings()
        {
            return GetSetting().musicSettings;
        }

        public float GetCameraSettings()
        {
            return GetSetting().cameraSettings;
        }

        /// <summary>
        /// Example: a stored true is saved as false, the sound-effect signal fires with false, and
        /// false is returned.
        /// </summary>
        public bool ToggleSfxSettings()
        {
            bool val = !GetSfxSettings();
            SetSfxSettings(val);
            return val;
        }

        public bool ToggleMusicSettings()
        {
            bool val = !GetMusicSettings();
            SetMusicSettings(val);
            return val;
        }

        public void SetSfxSettings(bool value)
        {
            SqlSetting setting = GetSetting();
            setting.sfxSettings = value;
            // The record is saved before the signal fires, so listeners that read the settings
            // back already see the new value.
            _appInject.SQLGameService.UpdateSetting(setting);

            _appInject.PlayerSfxSettingsChangedSignal.Dispatch(value);
        }

        public void SetMusicSettings(bool value)
        {
            SqlSetting setting = GetSetting();
            setting.musicSettings = value;
            _appInject.SQLGameService.UpdateSetting(setting);

            _appInject.PlayerMusicSettingsChangedSignal.Dispatch(value);
        }

        public void SetCameraSettings(float value)
        {
            SqlSetting setting = GetSetting();
            setting.cameraSettings = value;

            _appInject.SQLGameService.UpdateSetting(setting);

            _appInject.PlayerCameraSettingsChangedSignal.Dispatch(value);
        }
    }
}
