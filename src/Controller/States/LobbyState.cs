/*
 * Runs the lobby map. Setup caches the lobby controller and popups from _appInject, subscribes to
 * popup events and app signals, and prepares the camera, level nodes and friend markers; Clear
 * removes those subscriptions and resets the player's movement flags. Activation focuses the map,
 * shows the window and logs analytics. After one frame it shows the rate-us popup, else the reward
 * popup, else calls ActivateLevel, and hiding either popup continues the same chain. Viber
 * connection runs from ConnectToViberSignal through a timed wait and a login to
 * SynchronizationLevelProgress, which refreshes nodes, avatar, friends and tutorial UI. Node
 * clicks pass unlock and lives checks before the level target popup appears.
 */
namespace Modules.App.Controller.States {
    using System.Collections;
    using Base;
    using Services.Const;
    using Data.Levels;
    using Data.RateUs;
    using Data.Rewards;
    using Data.Tutorial;
    using Data.Users;
    using Lobby;
    using Map.LevelNodes;
    using Services.Audio.Const;
    using Services.Error;
    using Services.Localization;
    using Services.State.Types;
    using Services.UI;
    using Services.Viber.Type;
    using View.UI.Base;
    using View.UI.Popups;
    using View.UI.Windows;
    using UnityEngine;

    public class LobbyState : Base.AppState {
        private LobbyWindow             _lobbyWindow;
        private LevelTargetPopup        _levelTargetPopup;
        /// <summary>
        /// Taken in Setup from _appInject, where LoadingLobbyState stores it after loading, and
        /// nulled in Clear.
        /// </summary>
        private LobbyController         _lobbyController;
        private RewardPopup             _rewardPopup;
        private RateUsPopup             _rateUsPopup;
        private ViberConnectPopup       _viberConnectPopup;

        public override StateType StateType {
            get { return StateType.Lobby; }
        }

        /// <summary>
        /// Read from PlayerModel on every access, so a replaced CurrentPlayer is picked up without
        /// re-running Setup.
        /// </summary>
        private Player _currentPlayer {
            get { return _appInject.PlayerModel.CurrentPlayer; }
        }

        protected override void Setup() {
            base.Setup();
            _lobbyController    = _appInject.LobbyController;
            _lobbyWindow        = _appInject.UIService.LobbyWindow;
            _rewardPopup        = _appInject.UIService.RewardPopup;
            // The Hiding handlers on the reward and rate-us popups continue the activation chain
            // toward ActivateLevel.
            _rewardPopup.Hiding += RewardPopup_Hiding;
            _rateUsPopup        = _appInject.UIService.RateUsPopup;
            _rateUsPopup.Hiding += RateUsPopup_Hiding;
            _levelTargetPopup   = _appInject.UIService.LevelTargetPopup;
            _viberConnectPopup  = _appInject.UIService.ViberConnectPopup;
            
            _viberConnectPopup.ConnectButtonClicked += ViberConnectPopup_Connect;
            _appInject.FriendAvatarUpdateSignal.AddListener(LobbyWindow_UpdateFriendOnNode);
            _appInject.PlayerUpdateLevelsSignal.AddListener(LobbyWindow_UpdateMapLevelNodes);
            _appInject.ConnectToViberSignal.AddListener(App_ConnectToViber);
            _appInject.ViberConnectSuccessSignal.AddListener(App_ViberConnectSuccess);
            _appInject.OfflinePlayerAuthorizationSignal.AddListener(App_OfflineUserAuthorization);
            _appInject.LoadingStatusChangedSignal.AddListener(App_LoadingStatusChanged);
            // These three calls need _lobbyController, which was assigned above.
            SetupMapCamera();
            SetupMapLevelNodes();
            SetupMapPlayerFriends();
            _appInject.UITutorialService.Setup();
        }

        protected override void Clear() {
            base.Clear();
            // Resetting both flags means an unfinished avatar move is not replayed the next time
            // the lobby is set up.
            _currentPlayer.IsMoveToNextNode = false;
            _currentPlayer.IsActivateNextLevel = false;
            _rewardPopup.Hiding          -= RewardPopup_Hiding;
            _rewardPopup = null;
            _rateUsPopup.Hiding          -= RateUsPopup_Hiding;
            _rateUsPopup = null;
            _viberConnectPopup.ConnectButtonClicked -= ViberConnectPopup_Connect;
            _viberConnectPopup = null;
            _appInject.ConnectToViberSignal.RemoveListener(App_ConnectToViber);
            _appInject.ViberConnectSuccessSignal.RemoveListener(App_ViberConnectSuccess);
            _appInject.FriendAvatarUpdateSignal.RemoveListener(LobbyWindow_UpdateFriendOnNode);
            _appInject.PlayerUpdateLevelsSignal.RemoveListener(LobbyWindow_UpdateMapLevelNodes);
            _appInject.OfflinePlayerAuthorizationSignal.RemoveListener(App_OfflineUserAuthorization);
            _appInject.LoadingStatusChangedSignal.RemoveListener(App_LoadingStatusChanged);

            // Removes the NodeClicked handler that SetupMapLevelNodes added to every node;
            // NodePlayerArrived handlers are removed in NodeController_PlayerArrived.
            var mapNodes = _lobbyController.MapNodes;
            for (int i = 0, iMax = mapNodes.Length; i < iMax; i++) {
                var mapNode = mapNodes[i];
                mapNode.NodeClicked -= MapNode_Clicked;
            }
            _appInject.UITutorialService.Clear();
            _lobbyController = null;
        }

        protected override void Activation() {
            StartCoroutine(ActivationWithDelay());
        }

        protected override void Deactivation(StateBase toState) {
            // The current map camera size is saved through SettingsCommands so SetupMapCamera
            // restores it on the next Setup.
            var cameraSize = _lobbyController.GetMapCameraSize();
            _appInject.SettingsCommands.SetCameraSettings(cameraSize);
        }

        private IEnumerator ActivationWithDelay() {
            FocusMapToNode();
            SetupPlayerAvatar();

            _appInject.UIService.Show(_lobbyWindow);
            CheckHardTutorial();
            // When the lobby was entered through LoadingLobby, the state before that one is
            // logged, so analytics records, for example, InGame rather than the loading step.
            var fromState = _previousState.StateType != StateType.LoadingLobby
                ? _previousState.StateType
                : _previousState.PreviousState.StateType;
            _appInject.AnalyticsService.LogDDNAMapLobby(fromState);
            // Popups are shown one frame after the window.
            yield return null;
            // Priority is rate-us, then reward, then level activation; RateUsPopup_Hiding and
            // RewardPopup_Hiding pick up the same order afterwards.
            if (_appInject.RateUsModel.IsNeedRateUs) {
                _appInject.UIService.ShowRateUsPopup();
            }
            else if (_appInject.RewardModel.IsNeedReward) {
                _appInject.UIService.ShowRewardPopup(RewardPopupTypes.NotificationAndReceive);
            }
            else {
                ActivateLevel();
            }
        }
        
        private void ViberConnectPopup_Connect(ViberConnectPopupType type) {
            // Only these two popup types start a reconnect, and only after a successful connection
            // check; other types are ignored here.
            if (type == ViberConnectPopupType.ViberConnectionFailed || type == ViberConnectPopupType.NoViberConnection) {
                _appInject.ConnectionService.CheckConnection(() => {
                    _appInject.ConnectToViberSignal.Dispatch();
                }, () => {
                    _appInject.UIService.ShowNoInternetConnectionPopup();
                });
            }
        }
        
        /// <summary>
        /// One-shot arrival handler: it clears the move flag, detaches itself, then triggers the
        /// node's click.
        /// </summary>
        private void NodeController_PlayerArrived(NodeController node) {
            _currentPlayer.IsMoveToNextNode = false;
            node.NodePlayerArrived -= NodeController_PlayerArrived;
            node.OnClick();
        }

        private void LobbyWindow_UpdateFriendOnNode(User friend) {
            // LastUnlockedLevel is 1-based, so a friend on level 5 maps to node index 4; values of
            // 0 or past the last node are ignored.
            int levelIndex = friend.LastUnlockedLevel - 1;
            NodeController[] nodes = _lobbyController.MapNodes;
            if (nodes == null || nodes.Length == 0)
                return;
            if (levelIndex < 0 || levelIndex > nodes.Length - 1)
                return;
            // Node friend entries are matched by Id, while the current player is matched by
            // UserId.
            if (nodes[levelIndex].Friend != null && nodes[levelIndex].Friend.Id == friend.Id) {
                nodes[levelIndex].SetFriendImage(friend.Avatar);
            } else if (_currentPlayer.UserId == friend.UserId) {
                nodes[levelIndex].SetPlayerImage(friend.Avatar);
            }
        }

        /// <summary>
        /// Feeds the frame time to ServerCommands.UpdateTimeWait; App_ViberConnectSuccess calls
        /// StopTimeWait when a result arrives.
        /// </summary>
        public void Update(){
            _appInject.ServerCommands.UpdateTimeWait(Time.deltaTime);
        }
        
        private void App_ConnectToViber() {
            if (_appInject.ViberCommands.HasInternet()) {
                _appInject.UIService.ShowLoadingPopup();
                // CallbackWaitOut routes to App_ViberConnectSuccess with Nope, which reaches the
                // default case and only hides the loading popup.
                _appInject.ServerCommands.CallbackWaitOut = () => {
                    App_ViberConnectSuccess(ResultConnection.Nope);
                };
                _appInject.ViberCommands.CheckAndConnectionToViber();
            }
            else {
                _appInject.UIService.ShowNoInternetConnectionPopup();
            }
        }

        private void App_ViberConnectSuccess(ResultConnection status) {
            // The wait is stopped before any branch, whether the result came from Viber or from
            // CallbackWaitOut.
            _appInject.ServerCommands.StopTimeWait();
            switch (status) {
                case ResultConnection.Success:
                    // On success, the loading popup stays up until ServerCommands_LoginSuccess or
                    // ServerCommands_LoginFail hides it.
                    _appInject.UIService.Hide(_viberConnectPopup);
                    _appInject.ServerCommands.LoginAsViber(ServerCommands_LoginSuccess, ServerCommands_LoginFail);
                    break;
                case ResultConnection.Exception:
                case ResultConnection.Error:
                    _appInject.UIService.HideLoadingPopup();
                    _appInject.UIService.ShowViberConnectPopup(ViberConnectPopupType.ViberConnectionFailed);
                    break;
                // Any other status, including Nope from the timeout, just hides the loading popup
                // and leaves the connect popup as it was.
                default:
                    _appInject.UIService.HideLoadingPopup();
                    break;
            }
        }

        private void ServerCommands_LoginSuccess() {
            _appInject.UIService.HideLoadingPopup();
            SynchronizationLevelProgress();
        }

        private void App_OfflineUserAuthorization() {
            // Offline authorization takes the same path as a successful login.
            _appInject.UIService.HideLoadingPopup();
            SynchronizationLevelProgress();
        }

        private void ServerCommands_LoginFail(AppErrorStatus error) {
            _appInject.AnalyticsService.LogDDNASocialConnectFail();
            // name is the object name of this state, passed as the log's source.
            _appInject.LogCommands.RemoteFailLog(error.ToString(), name, "ServerCommands_LoginFail");
            _appInject.UIService.HideLoadingPopup();
            _appInject.UIService.ShowViberConnectPopup(ViberConnectPopupType.ViberConnectionFailed);
        }
        
        private void MapNode_Clicked(NodeController mapNode) {
            SelectLevel(mapNode.Idx);
        }
        
        private void SelectLevel(int levelIdx) {
            // Node indexes of 120 or more are rejected whatever the map length is.
            if (levelIdx >= 120) {
                return;
            }
            // Compares the 0-based index with the 1-based unlock value; with LastUnlockedLevel 3,
            // indexes 0 to 2 pass and index 3 returns.
            if (levelIdx + 1 > _currentPlayer.LastUnlockedLevel) {
                return;
            }
            var levelNumber = GetLevelNumber(levelIdx);
            // Without lives, the get-lives popup is shown instead of the level target popup.
            if (_appInject.ClientService.HasLifes()) {
                StartCoroutine(ShowLevelTargetPopupWithDelay(levelNumber, 0.1f));
            }
            else {
                _appInject.UIService.ShowGetLivesPopup();
            }
        }
        
        private IEnumerator ShowLevelTargetPopupWithDelay(int levelNumber, float delay) {
            var levelTarget = _appInject.ClientService.GetTarget(levelNumber);
            // LoadingInGameState.InitializeGame reads LevelNumber, and it replaces LevelTarget
            // with the target from the configured core.
            _appInject.InGameModel.LevelNumber = levelNumber;
            _appInject.InGameModel.LevelTarget = levelTarget;
            _levelTargetPopup.SetType(LevelTargetPopupType.PreLevel);
            // The popup type is set before the wait, and the popup is shown after the given delay
            // (0.1 s from SelectLevel).
            yield return new WaitForSeconds(delay);
            _appInject.UIService.Show(_levelTargetPopup);
        }

        private int GetLevelNumber(int mapNodeIndex) {
            // Node index 0 is level 1.
            return mapNodeIndex + 1;
        }

        private void SetupMapCamera() {
            var mapCameraSize = _appInject.SettingsCommands.GetCameraSettings();
            _lobbyController.UpdateMapCamera(mapCameraSize);
        }
        
        private void SetupMapLevelNodes() {
            var mapNodes = _lobbyController.MapNodes;
            for (int i = 0, iMax = mapNodes.Length; i < iMax; i++) {
                var mapNode = mapNodes[i];
                var levelNumber = GetLevelNumber(mapNode.Idx);
                // The first node gets itself as the previous node for SetPath.
                var prevMapNode = i <= 0
                    ? mapNode
                    : mapNodes[i - 1];
                mapNode.SetPath(prevMapNode);
                var level = _appInject.LevelsCommands.GetLevel(levelNumber);
                // Nodes with no level data stay Loked with zero stars.
                var nodeType = NodeController.NodeType.Loked;
                var starAmount = 0;
                if (level != null) {
                    starAmount = level.AmountStars;
                    if (level.IsCompleted) {
                        nodeType = NodeController.NodeType.Completed;
                    } else if (level.IsCurrent && !_currentPlayer.IsMoveToNextNode) {
                        nodeType = NodeController.NodeType.Current;
                    } else {
                        nodeType = NodeController.NodeType.Loked;
                    }
                }
                mapNode.SetLevel(levelNumber, nodeType, starAmount);
                mapNode.NodeClicked += MapNode_Clicked;
                // Every node starts with ShowFriends(0); SetupMapPlayerFriends later passes friend
                // counts to the occupied nodes.
                mapNodes[i].ShowFriends(0);
            }
        }

        private void LobbyWindow_UpdateMapLevelNodes() {
            // The level target popup is hidden first, since the level it was opened for may change
            // state below.
            _appInject.UIService.Hide(_levelTargetPopup);

            var mapNodes = _lobbyController.MapNodes;
            for (int i = 0, iMax = mapNodes.Length; i < iMax; i++) {
                var mapNode = mapNodes[i];
                var levelNumber = GetLevelNumber(mapNode.Idx);
                var level = _appInject.LevelsCommands.GetLevel(levelNumber);
                var nodeType = NodeController.NodeType.Loked;
                var starAmount = 0;
                if (level != null) {
                    starAmount = level.AmountStars;
                    if (level.IsCompleted) {
                        nodeType = NodeController.NodeType.Completed;
                    } else if (level.IsCurrent && !_currentPlayer.IsMoveToNextNode) {
                        nodeType = NodeController.NodeType.Current;
                    } else {
                        nodeType = NodeController.NodeType.Loked;
                    }
                }
                mapNode.SetLevel(levelNumber, nodeType, starAmount);
                
                // If the player's last unlocked level is completed and is not the final level,
                // unlock the next one. For example, LastUnlockedLevel 4 with level 4 completed out
                // of 10 becomes 5. Because the check runs node by node in array order, a run of
                // completed levels can advance it several times in one pass.
                if (levelNumber == _currentPlayer.LastUnlockedLevel
                    && _appInject.LevelModel.GetLevel(levelNumber).IsCompleted
                    && levelNumber < _appInject.LevelModel.NumberLevels) {
                    _currentPlayer.LastUnlockedLevel = levelNumber + 1;
                }
            }
            // Converted back to a 0-based index; that node gets focus and the avatar, and is
            // forced to Current regardless of the type set in the loop.
            var unlockedLevel = _currentPlayer.LastUnlockedLevel - 1;
            mapNodes[unlockedLevel].SetFocusAtNode();
            mapNodes[unlockedLevel].SetPlayerToNode();
            mapNodes[unlockedLevel].SetType(NodeController.NodeType.Current);
            // Saves the player locally, including any LastUnlockedLevel advanced above.
            _appInject.PlayerCommands.SaveLocalPlayer();
        }
        
        private void FocusMapToNode() {
            var nodeIndex = _currentPlayer.LastUnlockedLevel - 1;
            var mapNodes = _lobbyController.MapNodes;
            // An out-of-range unlock value leaves the map unfocused and the avatar unplaced.
            if (nodeIndex < 0 || nodeIndex >= mapNodes.Length) {
                return;
            }

            mapNodes[nodeIndex].SetFocusAtNode();
            // While a move is pending, the avatar starts on the previous node, and
            // MovePlayerAvatar later animates it forward.
            if (_currentPlayer.IsMoveToNextNode) {
                _lobbyController.MapNodes[nodeIndex - 1].SetPlayerToNode();
            }
            else {
                mapNodes[nodeIndex].SetPlayerToNode();
            }
        }
        
        private void SetupPlayerAvatar() {
            var nodeIndex = _currentPlayer.LastUnlockedLevel - 1;
            var mapNodes = _lobbyController.MapNodes;
            if (nodeIndex < 0 || nodeIndex >= mapNodes.Length) {
                return;
            }

            mapNodes[nodeIndex].SetPlayerImage(_currentPlayer.Avatar);
        }

        private void MovePlayerAvatar() {
            var nodeIndex = _currentPlayer.LastUnlockedLevel - 1;
            var mapNodes = _lobbyController.MapNodes;
            if (nodeIndex < 0 || nodeIndex >= mapNodes.Length) {
                return;
            }

            // The target node is shown as Loked during the animation. The arrival handler is
            // attached only when IsActivateNextLevel is set, and that flag is cleared right away
            // so it works only once.
            if (_currentPlayer.IsMoveToNextNode) {
                mapNodes[nodeIndex].SetType(NodeController.NodeType.Loked);
                mapNodes[nodeIndex].MovePlayerToNode();
                if (_currentPlayer.IsActivateNextLevel) {
                    mapNodes[nodeIndex].NodePlayerArrived += NodeController_PlayerArrived;
                }
                _currentPlayer.IsActivateNextLevel = false;
            }
        }

        private void SetupMapPlayerFriends() {
            if (!_appInject.ViberCommands.HasViberAuth()) {
                return;
            }
            var friends = _appInject.ClientService.GetFriendsAllFriends();
            // Counts friends per level number (1-based LastUnlockedLevel), skipping friends with
            // 0.
            var dictDuplicateFriends = new System.Collections.Generic.Dictionary<int, int>();
            for (int i = 0; i < friends.Count; i++) {
                var levelIndex = friends[i].LastUnlockedLevel;
                if (levelIndex == 0) {
                    continue;
                }
                if(dictDuplicateFriends.ContainsKey(levelIndex))
                    dictDuplicateFriends[levelIndex]++;
                else
                    dictDuplicateFriends.Add(levelIndex, 1);
            }

            var nodes = _lobbyController.MapNodes;
            for (int i = 0; i < friends.Count; i++) {
                int levelIndex = friends[i].LastUnlockedLevel - 1;
                // Index 0, friends on level 1, is skipped as well, so no friend marker is placed
                // on the first node; so is a level beyond the map's nodes.
                if (levelIndex > 0 && levelIndex < nodes.Length) {
                    int addDelayOut = 0;
                    // The key is the level number, present for every friend that passes the range
                    // check. The first friend on a level shows the count and sets the key to -1,
                    // so later friends on that level are skipped. With three friends on level 7,
                    // the first sets ShowFriends(3) and SetFriend, and the other two skip.
                    if (dictDuplicateFriends.ContainsKey(levelIndex + 1)) {
                        if (dictDuplicateFriends[levelIndex + 1] == -1) {
                            continue;
                        }
                        addDelayOut = dictDuplicateFriends[levelIndex + 1];
                        dictDuplicateFriends[levelIndex + 1] = -1;
                    }
                    nodes[levelIndex].ShowFriends(addDelayOut);
                    nodes[levelIndex].SetFriend(friends[i]);
                }
            }
        }

        private void RateUsPopup_Hiding() {
            // After rate-us closes, a pending reward popup is shown before the level is activated.
            if (_appInject.RewardModel.IsNeedReward) {
                _appInject.UIService.ShowRewardPopup(RewardPopupTypes.NotificationAndReceive);
            } else {
                ActivateLevel();
            }
        }

        private void RewardPopup_Hiding() {
            ActivateLevel();
        }

        /// <summary>
        /// A pending move is animated first; selecting the level then waits for
        /// NodeController_PlayerArrived if IsActivateNextLevel was set.
        /// </summary>
        private void ActivateLevel() {
            MovePlayerAvatar();
            var isTutorialLevels = _appInject.ClientService.IsTutorialLevels();
            if (!_currentPlayer.IsMoveToNextNode) {
                // Outside tutorial levels nothing is opened automatically; in tutorial levels the
                // player's current unlocked node is selected.
                if (!isTutorialLevels) return;
                var mapNode = _lobbyController.MapNodes[_currentPlayer.LastUnlockedLevel - 1];
                SelectLevel(mapNode.Idx);
            }
        }
        
        /// <summary>
        /// After login or offline authorization, the map, avatar, friends and tutorial-dependent
        /// panels are rebuilt from the new data.
        /// </summary>
        private void SynchronizationLevelProgress() {
            LobbyWindow_UpdateMapLevelNodes();
            SetupPlayerAvatar();
            SetupMapPlayerFriends();
            CheckHardTutorial();
            _appInject.ViberDownloadDataCompletedSignal.Dispatch();
            _appInject.UIService.HideLoadingPopup();
            // When the inbox popup is already active, it is shown again through UIService.
            if (_appInject.UIService.InboxMessagesPopup.isActiveAndEnabled) {
                _appInject.UIService.ShowInboxMessagesPopup();
            }
        }

        private void CheckHardTutorial() {
            var isHardTutorialEnded = _appInject.TutorialCommands.IsTutorialCompleteByCategory(TutorialCategoryType.Hard);
            // Until the Hard tutorial category is complete, the resources panel and the settings
            // and social panels stay hidden; the message count is set either way.
            if (isHardTutorialEnded) {
                _appInject.UIService.ResourcesPanel.SetupPanels();
                _appInject.UIService.Show(_appInject.UIService.ResourcesPanel);
                _lobbyWindow.SetSettingsPanelActive(true);
                _lobbyWindow.SetSocialPanelActive(true);
            }
            else {
                _appInject.UIService.Hide(_appInject.UIService.ResourcesPanel);
                _lobbyWindow.SetSettingsPanelActive(false);
                _lobbyWindow.SetSocialPanelActive(false);
            }
            _lobbyWindow.SetMessagesCount(_appInject.GiftsModel.IncomingGiftsCount);
        }
        
        private void App_LoadingStatusChanged() {
            var loadingPopup = _appInject.UIService.LoadingPopup;
            // Status text is only updated while the loading popup is visible; otherwise the change
            // is ignored.
            if (loadingPopup != null && loadingPopup.IsVisible()) {
                var loadingStatus = _appInject.LoadingStatusModel.CurrentLoadingStatus;

                var localizationKey = _appInject.LocalizationService.GetLoadingStatusKey(loadingStatus);
                var localization = _appInject.LocalizationService.Get(localizationKey);
                loadingPopup.SetDescriptionText(localization);
            }
        }

        /// <summary>
        /// With a connection, the choice is sent to the server. On success it is logged, onComplete
        /// runs, and the popup hides. On server failure, Later is stored locally, the popup hides,
        /// and an error is shown. With no connection, only the no-internet popup appears and the
        /// rate-us popup stays open.
        /// </summary>
        private void SetRateUs(RateUsChoice rateUsChoice, System.Action onComplete = null) {
            _appInject.ConnectionService.CheckConnection(() => {
                _appInject.ServerCommands.SetRateUs(rateUsChoice,
                    () => {
                        _appInject.AnalyticsService.LogDDNAPopupRateUsAction(rateUsChoice);
                        if (onComplete != null) {
                            onComplete();
                        }
                        _appInject.UIService.Hide(_rateUsPopup);
                    },
                    () => {
                        LocalSetRateUsLater();
                        _appInject.UIService.Hide(_rateUsPopup);
                        ShowError();
                    }
                );
            }, () => {
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }

        private void LocalSetRateUsLater() {
            _appInject.PlayerCommands.SetRateUs(RateUsChoice.Later);
            // The local time is stored as the previous rate-us showing date, together with the
            // Later choice.
            _appInject.PlayerCommands.SetPreviousRateusShowingDate(System.DateTime.Now);
        }

        private void ShowError() {
            var title = _appInject.LocalizationService.Get(AppTexts.InformationPopup_RateUsFail_Title);
            var description = _appInject.LocalizationService.Get(AppTexts.InformationPopup_RateUsFail_Description);
            var button = _appInject.LocalizationService.Get(AppTexts.InformationPopup_RateUsFail_Button);
            _appInject.UIService.ShowInformationPopup(title, description, button);
        }
        
        protected override void App_BackButtonPressed() {
            // The back button does nothing while the UI tutorial is enabled.
            if (_appInject.TutorialModel.IsUITutorialEnabled) {
                return;
            }
            var uiManager = _appInject.UIService;
            if (uiManager.HasOpenedPopups()) {
                var popup = uiManager.GetCurrentPopup();
                // Loading and no-internet popups cannot be closed with back.
                if (popup == uiManager.LoadingPopup) {
                    return;
                }
                if (popup == uiManager.NoInternetConnectionPopup) {
                    return;
                }
                // The level target popup can only be closed with back once the Hard tutorial
                // category is complete.
                if (popup == uiManager.LevelTargetPopup) {
                    var isTutorialEdt = _appInject.TutorialCommands.IsTutorialCompleteByCategory(TutorialCategoryType.Hard);
                    if (!isTutorialEdt) {
                        return;
                    }
                }
                if (popup == uiManager.RateUsPopup) {
                    // Back on the rate-us popup counts as choosing Later and goes through the same
                    // server call as a button choice.
                    SetRateUs(RateUsChoice.Later);
                    return;
                }
                uiManager.HideCurrentPopup();
            }
            else if (_lobbyWindow.SettingsPanel.IsSettingsPanelVisible) {
                _lobbyWindow.HideSettingsPanel();
            }
            else {
                // With no popup or settings panel open, the base state handles the back button.
                base.App_BackButtonPressed();
            }
        }
    }
}
