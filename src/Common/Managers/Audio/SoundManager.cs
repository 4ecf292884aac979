using UnityEngine;

namespace Common.Managers.Audio
{
    /// <summary>
    /// Plays the game's music and sounds by key. There is no audio device, so it keeps what plays:
    /// the music on and whether it loops, the last sound, and the two mute flags. A muted channel
    /// keeps its music; it is only not heard.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private string _musicKey;
        private bool _isMusicLoop;
        private string _sfxKey;
        private bool _isMusicMute;
        private bool _isSfxMute;

        
//-----------------------------------------------------------------
//                      Public Methods
//----------------------------------------------------------------- 
        #region Public Methods

        public void Initialize()
        {
            _musicKey = null;
            _sfxKey = null;
        }

        public void Release()
        {
            _musicKey = null;
            _sfxKey = null;
        }

        /// <summary>
        /// With continueIfEquals the music already on goes on; otherwise it starts again.
        /// </summary>
        public void PlayMusic(string key, bool continueIfEquals, bool isLoop)
        {
            if (continueIfEquals && key == _musicKey)
                return;

            _musicKey = key;
            _isMusicLoop = isLoop;
        }

        /// <summary>
        /// A muted sound is not played at all.
        /// </summary>
        public void PlaySfx(string key)
        {
            if (_isSfxMute)
                return;

            _sfxKey = key;
        }

        public void SetMusicMute(bool isMute)
        {
            _isMusicMute = isMute;
        }

        public void SetSfxMute(bool isMute)
        {
            _isSfxMute = isMute;
        }

        #endregion
    }
}
