using System.Collections.Generic;
using Modules.App.Context.Inject;
using Modules.App.Services.Audio.Const;
using Modules.App.Services.Const;
using Modules.Game.Core.Context.Scope.Signals;
using UnityEngine;

namespace Modules.App.Controller.States.InGame
{
    /// <summary>
    /// Cheers the player with a floating text over the game field for each star reached during a
    /// level; the last star gets the extra effect.
    /// </summary>
    public class InGameEmotionalMediator
    {
        private const int LastStarIndex = 2;

        private static readonly string[] EmoTexts =
        {
            AppTexts.EmoText1,
            AppTexts.EmoText2,
            AppTexts.EmoText3,
            AppTexts.EmoText4,
            AppTexts.EmoText5
        };

        private AppContextInject _appInject;
        private EventSignalScope _gameEventsScope;
        private EmoTextController _emoTextController;

        public InGameEmotionalMediator()
        {
        }

        public void Initialize(AppContextInject appContextInject, EmoTextController emoTextController)
        {
            _appInject = appContextInject;
            _emoTextController = emoTextController;
            _gameEventsScope = appContextInject.GameController.GameEventScope;

            _gameEventsScope.PlayerScoresCountChangedSignal.AddListener(Game_PlayerScoresCountChanged);
        }

        public void Release()
        {
            _gameEventsScope.PlayerScoresCountChangedSignal.RemoveListener(Game_PlayerScoresCountChanged);

            _gameEventsScope = null;
            _emoTextController = null;
            _appInject = null;
        }

        #region Handlers

        /// <summary>
        /// Each text is one of the five at random; its sound plays when it appears.
        /// </summary>
        private void Game_PlayerScoresCountChanged(int scores, bool starsWasChecked, List<int> starsCheckedIndexes, bool starsSuccess)
        {
            foreach (int starIndex in starsCheckedIndexes)
            {
                string key = EmoTexts[Random.Range(0, EmoTexts.Length)];
                _emoTextController.ShowMessage(_appInject.LocalizationService.Get(key), starIndex == LastStarIndex,
                    () => { _appInject.SoundService.PlaySfx(AppSounds.EmotionalTextAppearance); });
            }
        }

        #endregion
    }
}
