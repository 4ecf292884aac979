using System;
using System.Collections.Generic;
using Modules.App.Controller.Commands.Base;
using Modules.App.Data.Gifts;
using Modules.App.Data.Levels;
using Modules.App.Data.Powerups;
using Modules.App.Data.RateUs;
using Modules.App.Data.Resources;
using Modules.App.Data.Rewards;
using Modules.App.Data.Tutorial;
using Modules.App.Data.Users;
using Modules.App.Helpers;
using Modules.App.Services.Network.Data;
using Modules.App.Services.SQLite.Wrap;
using Newtonsoft.Json;
using UnityEngine;

namespace Modules.App.Controller.Commands
{
    /// <summary>
    /// The player of this device: loading and saving it in the local save, taking the server's
    /// replies into it, and the rate-us, tester and reset rules. Server values replace the local
    /// ones.
    /// </summary>
    public class PlayerCommands : CommandsBase
    {
        private int _localPlayerId;

        /// <summary>
        /// The player row as last written, so a save that is not forced can skip an unchanged
        /// player. Null until the first save.
        /// </summary>
        private string _savedPlayer;

        private Player _currentPlayer
        {
            get { return _appInject.PlayerModel.CurrentPlayer; }
        }

        public PlayerCommands()
        {
        }

        #region Local player

        /// <summary>
        /// Replaces the player in PlayerModel with the stored one. On the first start nothing is
        /// stored, and a new player is created and saved at once, so its hash stays the same from
        /// then on.
        /// </summary>
        public void LoadLocalPlayer(int playerId)
        {
            _localPlayerId = playerId;
            _savedPlayer = null;

            SqlPlayer sqlPlayer = _appInject.SQLGameService.GetPlayer();
            if (sqlPlayer == null)
            {
                _appInject.PlayerModel.CurrentPlayer = CreateNewPlayer();
                LoadPowerUps(null);
                SaveLocalPlayer(true);
            }
            else
            {
                _appInject.PlayerModel.CurrentPlayer = ToPlayer(sqlPlayer);
                LoadPowerUps(sqlPlayer.powerUps);
            }
            _appInject.ViberService.AccessToken = _currentPlayer.Token;

            _appInject.LevelModel.SetActiveLevel(_currentPlayer.LastUnlockedLevel);
            DispatchResourcesChanged();
        }

        /// <summary>
        /// Writes the current player and its power-ups. A save that is not forced is skipped when
        /// nothing changed since the last write, as with the frequent saves of the life timer.
        /// </summary>
        public void SaveLocalPlayer(bool isForce = false)
        {
            SqlPlayer sqlPlayer = ToSqlPlayer(_currentPlayer);
            string savedPlayer = JsonConvert.SerializeObject(sqlPlayer);
            if (!isForce && savedPlayer == _savedPlayer)
            {
                return;
            }

            _appInject.SQLGameService.SetPlayer(sqlPlayer);
            _savedPlayer = savedPlayer;
        }

        /// <summary>
        /// The stored player as a new object, apart from the one in PlayerModel; a new player when
        /// nothing is stored yet.
        /// </summary>
        public Player GetPlayerFromDB()
        {
            SqlPlayer sqlPlayer = _appInject.SQLGameService.GetPlayer();
            return sqlPlayer == null ? new Player() : ToPlayer(sqlPlayer);
        }

        public bool HasLocalViberToken()
        {
            return !string.IsNullOrEmpty(_currentPlayer.Token);
        }

        public bool HasSqlViberToken()
        {
            SqlPlayer sqlPlayer = _appInject.SQLGameService.GetPlayer();
            return sqlPlayer != null && !string.IsNullOrEmpty(sqlPlayer.token);
        }

        /// <summary>
        /// A device listed in the static data's admin devices makes the player a tester. Other
        /// devices are left as they are, since the server's is_admin also sets the flag.
        /// </summary>
        public void CheckDeviceForTester()
        {
            string[] adminDevices = _appInject.StaticModel.AdminDevices;
            if (adminDevices == null)
            {
                return;
            }

            if (Array.IndexOf(adminDevices, SystemInfo.deviceUniqueIdentifier) >= 0)
            {
                _currentPlayer.isTester = true;
            }
        }

        #endregion

        #region Server progress

        /// <summary>
        /// Applies the game state of a login: resources, levels, tutorials, power-ups and the
        /// tutorial rewards the server has not paid out yet.
        /// </summary>
        public void SetGameProgress(long timestamp, GameState gamestate)
        {
            SetGameResources(timestamp, gamestate.user_model);
            SetLevelProgress(gamestate.user_level);
            SetTutorialProgress(gamestate.user_tutorial);
            SetPowerUps(gamestate.user_powerup);
            SetTutorialRewards(gamestate.user_tutorial_rewards);
        }

        /// <summary>
        /// Takes coins, lives, social points, the purchase and login counts and the rate-us answer
        /// from the server's user model. timestamp is the server time of the reply; 0 means it is
        /// unknown, and the device clock stands in for it.
        /// </summary>
        public void SetGameResources(long timestamp, UserModel userModel)
        {
            Player player = _currentPlayer;
            int lifes = player.Lifes;
            int coins = player.Coins;
            int socialPoints = player.SocialPoints;

            player.Coins = userModel.gold;
            player.SocialPoints = userModel.social_exp;
            player.SocialLevel = userModel.social_level;
            player.numberInApps = userModel.inapps_count;
            player.LoginGuestCount = userModel.login_guest_count;
            player.LoginViberCount = userModel.login_viber_count;
            player.RateUsChoice = DomainTypeConverter.GetRateUsChoiceType(userModel.rate_accept);
            player.PreviousRatusShowingDate = userModel.rate_accept_timestamp;
            SetLifes(timestamp, userModel.lives, userModel.lives_timestamp);

            SaveLocalPlayer();

            if (player.Lifes != lifes)
            {
                _appInject.PlayerLifesChangedSignal.Dispatch(player.Lifes);
            }
            if (player.Coins != coins)
            {
                _appInject.PlayerCoinsChangedSignal.Dispatch(player.Coins);
            }
            if (player.SocialPoints != socialPoints)
            {
                _appInject.PlayerSocialPointsChangedSignal.Dispatch(player.SocialPoints);
            }
        }

        /// <summary>
        /// Each server level replaces the result of its level, locally and in the save. Levels the
        /// save no longer holds lose their result, so a caller that cleared the save first gets
        /// the server's progress alone. The unlocked level moves past the furthest completed one.
        /// </summary>
        public void SetLevelProgress(LevelItem[] levelItems)
        {
            if (levelItems != null)
            {
                for (int i = 0; i < levelItems.Length; i++)
                {
                    LevelItem levelItem = levelItems[i];
                    Level level = _appInject.LevelModel.GetLevel(levelItem.level_id);
                    if (level == null)
                    {
                        continue;
                    }

                    LevelResult result = new LevelResult();
                    result.Scores = levelItem.score;
                    result.AmountStars = levelItem.stars;
                    result.IsCompleted = levelItem.score > 0;
                    if (levelItem.statistics != null)
                    {
                        result.PlayedTimes = levelItem.statistics.total_count;
                        result.NumberOfWins = levelItem.statistics.win_count;
                        result.NumberOfLose = levelItem.statistics.lose_count;
                        result.NumberOfWinsWith3Stars = levelItem.statistics.three_stars_count;
                    }

                    level.Result = result;
                    _appInject.SQLGameService.SetLevelResult(level);
                }
            }

            List<SqlLevel> savedLevels = _appInject.SQLGameService.GetAllLevelResults();
            HashSet<int> savedLevelIds = new HashSet<int>();
            for (int i = 0; i < savedLevels.Count; i++)
            {
                savedLevelIds.Add(savedLevels[i].levelId);
            }

            Player player = _currentPlayer;
            Level[] levels = _appInject.LevelModel.Levels;
            for (int i = 0; i < levels.Length; i++)
            {
                Level level = levels[i];
                if (!savedLevelIds.Contains(level.Number))
                {
                    level.Result = null;
                }

                if (level.IsCompleted && level.Number >= player.LastUnlockedLevel && level.Number < _appInject.LevelModel.NumberLevels)
                {
                    player.LastUnlockedLevel = level.Number + 1;
                }
            }

            _appInject.LevelModel.SetActiveLevel(player.LastUnlockedLevel);
            SaveLocalPlayer();
        }

        /// <summary>
        /// Records the completed tutorials in the save. A completed power-up tutorial allows its
        /// power-up, as completing it in play does.
        /// </summary>
        public void SetTutorialProgress(TutorialItem[] tutorialItems)
        {
            if (tutorialItems == null)
            {
                return;
            }

            for (int i = 0; i < tutorialItems.Length; i++)
            {
                TutorialItem tutorialItem = tutorialItems[i];
                if (tutorialItem.completion_state != ConstantStatic.TutorialCompletionStateCompleted)
                {
                    continue;
                }

                TutorialLevel tutorial = _appInject.TutorialModel.GetTutorialById(tutorialItem.tutorial_id);
                if (tutorial == null)
                {
                    continue;
                }

                _appInject.SQLGameService.SetTutorialCompleted(tutorial.Id, tutorial.Number);
                if (tutorial.Type == TutorialLevelType.Powerup)
                {
                    _appInject.PowerupsCommands.SetAllowedPowerUp(((TutorialPowerupLevel) tutorial).PowerUpType, true);
                }
            }

            SaveLocalPlayer();
        }

        /// <summary>
        /// The server's full list: a power-up missing from it has none.
        /// </summary>
        public void SetPowerUps(UserPowerUpItem[] powerUpItems)
        {
            foreach (PowerUpType type in Enum.GetValues(typeof(PowerUpType)))
            {
                if (type != PowerUpType.None)
                {
                    _appInject.PowerUpModel.SetAmountPowerUp(type, 0);
                }
            }

            SetPowerUpsLite(powerUpItems);
        }

        /// <summary>
        /// Changes only the power-ups in the list and leaves the others as they are.
        /// </summary>
        public void SetPowerUpsLite(UserPowerUpItem[] powerUpItems)
        {
            if (powerUpItems != null)
            {
                for (int i = 0; i < powerUpItems.Length; i++)
                {
                    PowerUpType type = DomainTypeConverter.GetPowerUpTypeById(powerUpItems[i].powerup_id);
                    if (type != PowerUpType.None)
                    {
                        _appInject.PowerUpModel.SetAmountPowerUp(type, powerUpItems[i].count);
                    }
                }
            }

            SaveLocalPlayer();
        }

        /// <summary>
        /// As SetPowerUpsLite, then reports each listed power-up with the amount the player can
        /// use now.
        /// </summary>
        public void SetPowerUpsLiteWithSignal(UserPowerUpItem[] powerUpItems)
        {
            SetPowerUpsLite(powerUpItems);

            if (powerUpItems == null)
            {
                return;
            }

            for (int i = 0; i < powerUpItems.Length; i++)
            {
                PowerUpType type = DomainTypeConverter.GetPowerUpTypeById(powerUpItems[i].powerup_id);
                if (type != PowerUpType.None)
                {
                    _appInject.PlayerPowerupsChangedSignal.Dispatch(type, _appInject.PowerupsCommands.GetFullAmountPowerUp(type));
                }
            }
        }

        /// <summary>
        /// Replaces the incoming gifts. A gift is kept only when its sender is a known friend,
        /// since the inbox shows the sender.
        /// </summary>
        public void LoadGifts(SocialGift[] socialGifts)
        {
            List<Gift> gifts = _appInject.GiftsModel.IncomingGifts;
            gifts.Clear();
            if (socialGifts == null)
            {
                return;
            }

            for (int i = 0; i < socialGifts.Length; i++)
            {
                SocialGift socialGift = socialGifts[i];
                Friend friend = _appInject.FriendModel.GetFriend(socialGift.sender_user_model.viber_id);
                if (friend == null)
                {
                    continue;
                }

                gifts.Add(new Gift
                {
                    Id = socialGift.id + string.Empty,
                    Friend = friend,
                    Reward = _appInject.RewardModel.GetRewardByActionType(RewardForActionType.GiftFromFriend)
                });
            }
        }

        /// <summary>
        /// The server anchors the next life at livesTimestamp, so the lives are full once that life
        /// and every one above it are back. The lives due since then are given back at once, and
        /// the life timer runs while lives are missing.
        /// </summary>
        private void SetLifes(long timestamp, int lifes, long livesTimestamp)
        {
            var timeLifeController = _appInject.TimeLifeController;
            long currentTime = timeLifeController.GetCurrentTime();
            long serverTime = timestamp == 0 ? currentTime : timeLifeController.UnixTimeStampConvert(timestamp);
            long timeToFullLifesServer = timeLifeController.UnixTimeStampConvert(livesTimestamp) + GetRegenerationTime(lifes);

            Player player = _currentPlayer;
            player.Lifes = lifes;
            player.TimeToFullLifesServer = timeToFullLifesServer;
            player.TimeToFullLifes = currentTime + (timeToFullLifesServer - serverTime);

            timeLifeController.UpdateTimeProgressAndLifes(timestamp);
            if (player.Lifes < Player.DefaultAmountLifes)
            {
                _appInject.ClientService.StartTimerOfLife(timestamp);
            }
        }

        /// <summary>
        /// Milliseconds the lives above lifes take to come back, life n taking
        /// LIVE_n_REGENERATION_TIMER seconds: for 3 it is the time of lives 4 and 5.
        /// </summary>
        private long GetRegenerationTime(int lifes)
        {
            int[] timers =
            {
                ConstantStatic.Live1RegenerationTimer,
                ConstantStatic.Live2RegenerationTimer,
                ConstantStatic.Live3RegenerationTimer,
                ConstantStatic.Live4RegenerationTimer,
                ConstantStatic.Live5RegenerationTimer
            };

            long time = 0;
            for (int i = Math.Max(lifes, 0); i < timers.Length; i++)
            {
                time += _appInject.TimeLifeController.GetLongTime(timers[i]);
            }
            return time;
        }

        /// <summary>
        /// Rewards of completed tutorials that the server still holds for the player, copied from
        /// the tutorial's own reward as a tutorial record does. Tutorials without a local reward
        /// are left out.
        /// </summary>
        private void SetTutorialRewards(TutorialReward[] tutorialRewards)
        {
            List<Reward> playerRewards = _appInject.RewardModel.PlayerRewardsList;
            playerRewards.Clear();
            if (tutorialRewards == null)
            {
                return;
            }

            for (int i = 0; i < tutorialRewards.Length; i++)
            {
                TutorialLevel tutorial = _appInject.TutorialModel.GetTutorialById(tutorialRewards[i].tutorial_id);
                if (tutorial == null || tutorial.Reward == null)
                {
                    continue;
                }

                Reward rewardModel = tutorial.Reward;
                Reward reward = new Reward();
                reward.Id = tutorialRewards[i].id;
                reward.Resource = new VirtualResource();
                reward.Resource.Type = rewardModel.Resource.Type;
                reward.Resource.Amount = rewardModel.Resource.Amount;
                reward.Tag = rewardModel.Tag;
                reward.RewardForAction = rewardModel.RewardForAction;
                reward.Title = rewardModel.Title;
                reward.Description = rewardModel.Description;

                playerRewards.Add(reward);
            }
        }

        #endregion

        #region Resources

        /// <summary>
        /// Gives the resource locally: coins, lives, a lives refill, moves for the level in play,
        /// or permanent power-ups. Each change is reported by its signal.
        /// </summary>
        public void AddVirtualResource(VirtualResource resource)
        {
            int amount = (int) resource.Amount;
            switch (resource.Type)
            {
                case VirtualResourceType.Coins:
                    _appInject.CoinsCommands.AddCoins(amount);
                    break;

                case VirtualResourceType.Lifes:
                    _appInject.ClientService.AddLifes(amount, 0);
                    break;

                case VirtualResourceType.LifesRefill:
                    _appInject.ClientService.RefillLifes(0);
                    break;

                case VirtualResourceType.Moves:
                    _appInject.GameController.AddMoves(amount);
                    break;

                default:
                    PowerUpType type = GetPowerUpType(resource.Type);
                    if (type != PowerUpType.None)
                    {
                        _appInject.PowerUpModel.SetAmountPowerUp(type, _appInject.PowerupsCommands.GetAmountPowerUp(type) + amount);
                        _appInject.PlayerPowerupsChangedSignal.Dispatch(type, _appInject.PowerupsCommands.GetFullAmountPowerUp(type));
                    }
                    break;
            }

            SaveLocalPlayer();
        }

        /// <summary>
        /// Reverse of DomainTypeConverter.GetPowerupPurchaseType; None for resources that are no
        /// power-up.
        /// </summary>
        private PowerUpType GetPowerUpType(VirtualResourceType resourceType)
        {
            foreach (PowerUpType type in Enum.GetValues(typeof(PowerUpType)))
            {
                if (type != PowerUpType.None && DomainTypeConverter.GetPowerupPurchaseType(type) == resourceType)
                {
                    return type;
                }
            }
            return PowerUpType.None;
        }

        #endregion

        #region Rate us

        /// <summary>
        /// Reports whether the rate-us prompt is due, after a level has been played.
        /// </summary>
        public void CheckRateUs()
        {
            _appInject.RateUsCheckedSignal.Dispatch(IsNeedRateUs());
        }

        public void SetRateUs(RateUsChoice rateUsChoice)
        {
            _currentPlayer.RateUsChoice = rateUsChoice;
            SaveLocalPlayer(true);
        }

        /// <summary>
        /// Kept as Unix seconds, as the server sends the time of the rate-us answer.
        /// </summary>
        public void SetPreviousRateusShowingDate(DateTime date)
        {
            _currentPlayer.PreviousRatusShowingDate = new DateTimeOffset(date).ToUnixTimeSeconds();
            SaveLocalPlayer(true);
        }

        /// <summary>
        /// The prompt is due when the level just played is a rate-us level won for the first time
        /// (it unlocked the next one), unless the player has accepted or rejected it. An answer of
        /// Later holds it back for the rest of the day it was given: Later on level 9 yesterday
        /// lets the prompt come back on level 12 today.
        /// </summary>
        private bool IsNeedRateUs()
        {
            Player player = _currentPlayer;
            if (player.RateUsChoice == RateUsChoice.Accept || player.RateUsChoice == RateUsChoice.Reject)
            {
                return false;
            }

            int levelNumber = _appInject.InGameModel.LevelNumber;
            if (player.LastUnlockedLevel != levelNumber + 1 || !_appInject.LevelsCommands.IsLevelComplete(levelNumber))
            {
                return false;
            }

            bool isRateUsLevel = false;
            List<RateUsLevel> rateUsLevels = _appInject.RateUsModel.RateUsLevels;
            for (int i = 0; i < rateUsLevels.Count; i++)
            {
                if (rateUsLevels[i].Number == levelNumber)
                {
                    isRateUsLevel = true;
                    break;
                }
            }
            if (!isRateUsLevel)
            {
                return false;
            }

            DateTime previousShowingDay = DateTimeOffset.FromUnixTimeSeconds(player.PreviousRatusShowingDate).LocalDateTime.Date;
            return previousShowingDay < DateTime.Now.Date;
        }

        #endregion

        #region Reset

        /// <summary>
        /// Drops the local progress: level results, completed tutorials, power-ups and pending
        /// rewards; the player starts again at level 1. Coins and lives are left to the caller.
        /// </summary>
        public void ResetAllPlayerProgress()
        {
            _appInject.SQLGameService.DeleteAllLevelResults();
            _appInject.SQLGameService.DeleteAllTutorials();

            Level[] levels = _appInject.LevelModel.Levels;
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i].Result = null;
            }
            _currentPlayer.LastUnlockedLevel = 1;
            _appInject.LevelModel.SetActiveLevel(1);

            foreach (PowerUpType type in Enum.GetValues(typeof(PowerUpType)))
            {
                PowerUp powerUp = _appInject.PowerUpModel.GetPowerUp(type);
                if (powerUp != null)
                {
                    powerUp.Amount = 0;
                    powerUp.FreeAmount = 0;
                    powerUp.IsAllowed = false;
                }
            }

            _appInject.RewardModel.PlayerRewardsList.Clear();

            SaveLocalPlayer(true);
        }

        /// <summary>
        /// Drops the progress and replaces the player with a new one, as on a first start (the
        /// session type is asked again), and reports every change.
        /// </summary>
        public void ResetAllGameData()
        {
            ResetAllPlayerProgress();

            _appInject.PlayerModel.CurrentPlayer = CreateNewPlayer();
            SaveLocalPlayer(true);

            _appInject.LevelModel.SetActiveLevel(_currentPlayer.LastUnlockedLevel);
            DispatchResourcesChanged();
            _appInject.PlayerUpdateLevelsSignal.Dispatch();
            foreach (PowerUpType type in Enum.GetValues(typeof(PowerUpType)))
            {
                if (type != PowerUpType.None)
                {
                    _appInject.PlayerPowerupsChangedSignal.Dispatch(type, _appInject.PowerupsCommands.GetFullAmountPowerUp(type));
                }
            }
        }

        #endregion

        #region Conversion

        /// <summary>
        /// A new player with the Player defaults and a hash of its own, which stands for it until
        /// the server knows it.
        /// </summary>
        private Player CreateNewPlayer()
        {
            Player player = new Player();
            player.Hash = Guid.NewGuid().ToString("N");
            return player;
        }

        private void DispatchResourcesChanged()
        {
            _appInject.PlayerLifesChangedSignal.Dispatch(_currentPlayer.Lifes);
            _appInject.PlayerCoinsChangedSignal.Dispatch(_currentPlayer.Coins);
            _appInject.PlayerSocialPointsChangedSignal.Dispatch(_currentPlayer.SocialPoints);
        }

        private Player ToPlayer(SqlPlayer sqlPlayer)
        {
            Player player = new Player();
            player.MessageSeq = sqlPlayer.messageSeq;
            player.Coins = sqlPlayer.coins;
            player.Lifes = sqlPlayer.lives;
            player.SocialLevel = sqlPlayer.socialLevel;
            player.SocialPoints = sqlPlayer.socialPoints;
            player.LastUnlockedLevel = sqlPlayer.lastUnlockLevel;
            player.NumberConnectViber = sqlPlayer.numberConnectViber;
            player.NumberConnectGuest = sqlPlayer.numberConnectGuest;
            player.UserId = sqlPlayer.userId;
            player.Token = sqlPlayer.token;
            player.Name = sqlPlayer.name;
            player.TimeToFullLifes = sqlPlayer.timeToFullLifes;
            player.TimeToFullLifesServer = sqlPlayer.timeToFullLifesServer;
            player.HasHookLife = sqlPlayer.hasHookLife;
            player.IsAskedTypeSession = sqlPlayer.askedTypeSession;
            player.IsFreeCoinsShowed = sqlPlayer.isFreeCoinsShowed;
            player.RateUsChoice = (RateUsChoice) sqlPlayer.rateUsChoice;
            player.PreviousRatusShowingDate = sqlPlayer.previousRateusShowingDate;
            player.numberInApps = sqlPlayer.numberInApps;
            player.CountryCode = sqlPlayer.countryCode;
            player.LoginGuestCount = sqlPlayer.loginGuestCount;
            player.LoginViberCount = sqlPlayer.loginViberCount;
            player.isTester = sqlPlayer.isTester;
            player.Hash = sqlPlayer.hash;
            player.OriginalId = sqlPlayer.originalId;
            return player;
        }

        private SqlPlayer ToSqlPlayer(Player player)
        {
            SqlPlayer sqlPlayer = new SqlPlayer();
            sqlPlayer.id = _localPlayerId;
            sqlPlayer.messageSeq = player.MessageSeq;
            sqlPlayer.coins = player.Coins;
            sqlPlayer.lives = player.Lifes;
            sqlPlayer.socialLevel = player.SocialLevel;
            sqlPlayer.socialPoints = player.SocialPoints;
            sqlPlayer.lastUnlockLevel = player.LastUnlockedLevel;
            sqlPlayer.numberConnectViber = player.NumberConnectViber;
            sqlPlayer.numberConnectGuest = player.NumberConnectGuest;
            sqlPlayer.userId = player.UserId;
            sqlPlayer.token = player.Token;
            sqlPlayer.powerUps = SavePowerUps();
            sqlPlayer.name = player.Name;
            sqlPlayer.timeToFullLifes = player.TimeToFullLifes;
            sqlPlayer.timeToFullLifesServer = player.TimeToFullLifesServer;
            sqlPlayer.hasHookLife = player.HasHookLife;
            sqlPlayer.askedTypeSession = player.IsAskedTypeSession;
            sqlPlayer.isFreeCoinsShowed = player.IsFreeCoinsShowed;
            sqlPlayer.rateUsChoice = (int) player.RateUsChoice;
            sqlPlayer.previousRateusShowingDate = player.PreviousRatusShowingDate;
            sqlPlayer.numberInApps = player.numberInApps;
            sqlPlayer.countryCode = player.CountryCode;
            sqlPlayer.loginGuestCount = player.LoginGuestCount;
            sqlPlayer.loginViberCount = player.LoginViberCount;
            sqlPlayer.isTester = player.isTester;
            sqlPlayer.hash = player.Hash;
            sqlPlayer.originalId = player.OriginalId;
            return sqlPlayer;
        }

        /// <summary>
        /// The permanent amount and the allowed flag of each power-up, as JSON. Free power-ups
        /// belong to the level session and are not kept.
        /// </summary>
        private string SavePowerUps()
        {
            List<PowerUp> powerUps = new List<PowerUp>();
            foreach (PowerUpType type in Enum.GetValues(typeof(PowerUpType)))
            {
                PowerUp powerUp = _appInject.PowerUpModel.GetPowerUp(type);
                if (powerUp != null)
                {
                    powerUps.Add(new PowerUp { Type = type, Amount = powerUp.Amount, IsAllowed = powerUp.IsAllowed });
                }
            }
            return JsonConvert.SerializeObject(powerUps);
        }

        /// <summary>
        /// Sets each power-up from the saved JSON; one not saved has none and is not allowed.
        /// Free power-ups are left as they are.
        /// </summary>
        private void LoadPowerUps(string savedPowerUps)
        {
            List<PowerUp> powerUps = string.IsNullOrEmpty(savedPowerUps)
                ? new List<PowerUp>()
                : JsonConvert.DeserializeObject<List<PowerUp>>(savedPowerUps);

            foreach (PowerUpType type in Enum.GetValues(typeof(PowerUpType)))
            {
                PowerUp powerUp = _appInject.PowerUpModel.GetPowerUp(type);
                if (powerUp == null)
                {
                    continue;
                }

                PowerUp savedPowerUp = powerUps.Find(item => item.Type == type);
                powerUp.Amount = savedPowerUp == null ? 0 : savedPowerUp.Amount;
                powerUp.IsAllowed = savedPowerUp != null && savedPowerUp.IsAllowed;
            }
        }

        #endregion
    }
}
