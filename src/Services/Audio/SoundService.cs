/*
 * Passes audio requests to a SoundManager supplied at initialization: mute switches, sound effects
 * and music by key, plus shorthand methods for the common click and popup sounds. Initialize must
 * run before any playback call, and after Release the manager reference is null, so further calls
 * would fail.
 */
using Common.Managers.Audio;
using Modules.App.Services.Audio.Const;
using Modules.App.Services.Base;
using UnityEngine;

namespace Modules.App.Services.Audio
{
    public class SoundService : ServiceBase
    {
        protected SoundManager _soundManager;

        
//-----------------------------------------------------------------
//                      Public Methods
//----------------------------------------------------------------- 
        #region Public Methods
        
        public SoundService()
        {
        }

        /// <summary>
        /// The manager is initialized before the base service initialization runs.
        /// </summary>
        public void Initialize(SoundManager soundManager)
        {
            _soundManager = soundManager;
            _soundManager.Initialize();
            
            base.Initialize();
        }
        /// <summary>
        /// Releases and drops the manager before the base release, the reverse of Initialize.
        /// </summary>
        public override void Release()
        {
            _soundManager.Release();
            _soundManager = null;
            
            base.Release();
        }

        public void SetMusicMute(bool isMute)
        {
            _soundManager.SetMusicMute(isMute);
        }

        public void SetSfxMute(bool isMute)
        {
            _soundManager.SetSfxMute(isMute);
        }
        
        /// <summary>
        /// A null or empty key is ignored silently, without reaching the manager.
        /// </summary>
        public void PlaySfx(string key)
        {
            if (string.IsNullOrEmpty(key))
                return;
            
            _soundManager.PlaySfx(key);
        }
        /// <summary>
        /// continueIfEquals and isLoop are passed through unchanged; looping is on by default.
        /// </summary>
        public void PlayMusic(string key, bool continueIfEquals = false, bool isLoop = true)
        {
            if (string.IsNullOrEmpty(key))
                return;
            
            _soundManager.PlayMusic(key, continueIfEquals, isLoop);
        }
        
        public void PlayClickSfx()
        {
            PlaySfx(AppSounds.CommonClick);
        }
        public void PlayCloseClickSfx()
        {
            PlaySfx(AppSounds.CloseClick);
        }
        public void PlayOpenPopupSfx()
        {
            PlaySfx(AppSounds.PopupOpen);
        }
        public void PlayClosePopupSfx()
        {
            PlaySfx(AppSounds.PopupClose);
        }
        
        #endregion
    }
}
