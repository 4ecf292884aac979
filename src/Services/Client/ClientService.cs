/*
 * Client-side service for lives, friends, leaderboards and static data, working through the
 * injection container from ServiceBase, so Initialize must run before anything else. Life changes
 * go through TimeLifeController. When a change takes effect, the player is saved locally,
 * PlayerLifesChangedSignal is dispatched and UpdateTimerOfLifes subscribers get the timer value.
 * While lives are below five, a coroutine on AppContext ticks once a second, refreshing the timer
 * and lives. Friend and leaderboard queries read FriendModel first and request the level rating
 * from the server only when the model has nothing.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using m3core.v3.impl;
using m3core.v3.api;
using m3core.v3.game;
using Newtonsoft.Json;
using Modules.App.Context;
using Modules.App.Services.Base;
using Modules.App.Services.Network.Data;
using Modules.App.Data.Users;
using System;
using Modules.App.Data.Levels;

namespace Modules.App.Services.Client
{
	public class ClientService : ServiceBase
	{
		readonly string NameStaticData = "static_data";
		readonly string PathStaticData = "/static_data.json";

		/// <summary>
		/// Backing delegate for UpdateTimerOfLifes, invoked only by DispatchEventUpdateTimeOfLife.
		/// </summary>
		System.Action<DateTime> acd;
		public event System.Action<DateTime> UpdateTimerOfLifes
		{
			add { acd += value; }
			remove { acd -= value; }
		}

		/// <summary>
		/// Second value from the previous tick, which TimerCoroutine uses to tell a one-second step
		/// from a jump.
		/// </summary>
		int _lastSeconds;
		/// <summary>
		/// Handle of the running timer coroutine, or null; StartTimerOfLife stops any previous one,
		/// so at most one runs.
		/// </summary>
		Coroutine _timerCoroutine;

		public bool IsTakeLife        { get { return _currentPlayer.HasHookLife; } }

		Player _currentPlayer         { get { return _appInject.PlayerModel.CurrentPlayer; } }

		public ClientService()
		{
		}

		public override void Initialize ()
		{
			base.Initialize ();
            // Paired with the RemoveListener calls in Release; without those, the signals would
            // keep calling this service after it is released.
            _appInject.ApplicationPauseSignal.AddListener(AppContext_AplicationPause);
			_appInject.ConnectionStateChangedSignal.AddListener (ConnectionServer_ConnectionStateChange);
		}

        public override void Release()
        {
			// The timer is stopped before base.Release nulls _appContext, because StopTimerOfLife
			// needs _appContext to stop the coroutine.
			StopTimerOfLife ();
            _appInject.ApplicationPauseSignal.RemoveListener(AppContext_AplicationPause);
			_appInject.ConnectionStateChangedSignal.RemoveListener (ConnectionServer_ConnectionStateChange);
            base.Release();
        }

        /// <summary>
        /// Marks the connection as up and starts connection checks, then mocks and the SQL
        /// connection. Static data is applied before InitializeStaticData runs, and the local
        /// player is loaded with argument 0 last.
        /// </summary>
        public void InitializeLocalData() 
		{
			_appInject.ConnectionModel.IsConnected = true;
			_appInject.ConnectionService.StartCheckInternetConnection ();
			_appInject.MockService.InitializeMocks ();
			_appInject.SQLGameService.InitializeConnection ();
			_appInject.StaticModel.ApplyStaticData (LoadStaticData ());
			_appInject.StaticCommands.InitializeStaticData ();
			_appInject.PlayerCommands.LoadLocalPlayer (0);
			_appInject.PlayerCommands.CheckDeviceForTester ();
		}

		/// <summary>
		/// Overwrites the saved JSON copy, which LoadStaticData prefers over the bundled resource
		/// on the next start.
		/// </summary>
		public void SaveStaticData(NetworkStaticData data)
		{
			SaveStaticData (JsonConvert.SerializeObject(data));
		}

		public bool IsTutorialLevels() 
		{
			// Levels up to and including 5 count as tutorial: 5 gives true, 6 gives false.
			return _currentPlayer.LastUnlockedLevel <= 5;
		}

        void SaveStaticData(string config)
        {
			File.WriteAllText(Application.persistentDataPath + PathStaticData, config);
        }
		
		NetworkStaticData LoadStaticData() 
		{
			// A saved copy wins over the bundled resource; if it fails to parse, the bundled data
			// is read instead.
			if(File.Exists(Application.persistentDataPath + PathStaticData))
			{    
				string config = File.ReadAllText(Application.persistentDataPath + PathStaticData);
				NetworkStaticData data;
                try
                {
                    data = JsonConvert.DeserializeObject<NetworkStaticData>(config);
                }
                catch
                {
                    data = null;
                }
				if (data != null)
					return data;
			}

			string str = LoaderLevelDataFromResource.LoadFromResource (NameStaticData);
			// A parse failure is caught for the saved copy above, but not here; here it reaches
			// the caller.
			return JsonConvert.DeserializeObject<NetworkStaticData>(str);
		}

		public ITarget GetTarget(int numberLevel) 
		{
			return LoaderLevelDataFromResource.LoadTarget (numberLevel);
		}

		public LevelConfig GetLevel(int numberLevel, int numberSeed = 0) 
		{
			return LoaderLevelDataFromResource.LoadLevel (numberLevel, numberSeed);
		}

		public bool HasFullLifes() 
		{
			// True only at exactly 5, the life count at which this class also stops the timer.
			return _currentPlayer.Lifes == 5;
		}

		public bool HasLifes(long timeFromServer = 0) 
		{
			// Elapsed time is applied first, so lives regained since the last update are counted
			// before checking for any left.
			UpdateTimerAndLife (timeFromServer);
			return _currentPlayer.Lifes > 0; 
		}

		/// <summary>
		/// Returns true only when HasHookLife actually changes; asking for the value it already
		/// holds, such as true while it is true, returns false.
		/// </summary>
		public bool TakeLife(bool value) 
		{
			if (_currentPlayer.HasHookLife == value)
			{
				return false;
			}

			_currentPlayer.HasHookLife = value;
			return true;
		}

		public void AddLife(long timeFromServer) 
		{
			AddLifes (1, timeFromServer);
		}

		public void RemoveLife(long timeFromServer = 0) 
		{
			RemoveLifes (1, timeFromServer);
		}

		public void RefillLifes(long timeFromServer)
		{
			int lifesToRefill = _appInject.PlayerModel.GetLifesToRefill ();
			// Zero returns early, so nothing is saved, signalled or dispatched.
			if (lifesToRefill == 0)
			{
				return;
			}

			AddLifes (lifesToRefill, timeFromServer);
		}

		public void AddLifes(int numberLifes, long timeFromServer) 
		{
			// Only a change reported by TimeLifeController triggers the save (with argument true),
			// the timer event and the signal.
			bool isChanged = _appInject.TimeLifeController.AddLifes (numberLifes, timeFromServer);
			if (isChanged)
			{
				_appInject.PlayerCommands.SaveLocalPlayer (true);
				DateTime timerLifeUser = UpdateTimerProgress (timeFromServer);
				DispatchEventUpdateTimeOfLife (timerLifeUser);

				if (_currentPlayer.Lifes == 5)
				{
					StopTimerOfLife ();
				}

				_appInject.PlayerLifesChangedSignal.Dispatch (_currentPlayer.Lifes);
			}
		}

		public void RemoveLifes(int numberLifes, long timeFromServer) 
		{
			// Unlike AddLifes, the signal goes out before the timer update, and the timer
			// coroutine is restarted whenever a change happened.
			bool isChanged = _appInject.TimeLifeController.RemoveLifes (numberLifes, timeFromServer);
			if (isChanged)
			{
				_appInject.PlayerCommands.SaveLocalPlayer (true);
				_appInject.PlayerLifesChangedSignal.Dispatch (_currentPlayer.Lifes);
				DateTime timerLifeUser = UpdateTimerProgress (timeFromServer);
				DispatchEventUpdateTimeOfLife (timerLifeUser);
				StartTimerOfLife (timerLifeUser);
			}
		}

		/// <summary>
		/// Lets TimeLifeController apply elapsed time to lives and signals only if the count
		/// changed. It saves with argument false on every call and returns the timer value for the
		/// next life.
		/// </summary>
		public DateTime UpdateTimerAndLife(long timeFromServer) 
		{
			int oldLifes = _currentPlayer.Lifes;
			DateTime timerLifeUser = _appInject.TimeLifeController.UpdateTimeProgressAndLifes (timeFromServer);

			if (oldLifes != _currentPlayer.Lifes)
			{
				_appInject.PlayerLifesChangedSignal.Dispatch (_currentPlayer.Lifes);
			}

			_appInject.PlayerCommands.SaveLocalPlayer (false);

			return timerLifeUser;
		}

		/// <summary>
		/// Refreshes only the timer, with no save and no signal.
		/// </summary>
		public DateTime UpdateTimerProgress(long timeFromServer = 0) 
		{
			return _appInject.TimeLifeController.UpdateTimeProgress (timeFromServer);
		}

		void AppContext_AplicationPause(bool isPause)
		{
			// Only resuming does anything. The null checks return quietly when the container is
			// gone, as after Release.
			if(isPause)
				return;

            if (_appInject == null || _appInject.ServerCommands == null)
                return;
            
			// When the ping replies, the timer is refreshed with the server time and restarted
			// unless lives are 5, and the server time is then broadcast.
			_appInject.ServerCommands.PingServer((long timeFromServer) =>
            {
                DateTime timerLifeUser = UpdateTimerProgress(timeFromServer);
                DispatchEventUpdateTimeOfLife(timerLifeUser);

                if (_appInject.PlayerModel.CurrentPlayer.Lifes != 5)
                {
                    StartTimerOfLife(timeFromServer);
                }

				_appInject.CurrentTTimeFromServerSignal.Dispatch (timeFromServer);
            }, null);
		}

		public void StartTimerOfLife(long timeFromServer) 
		{
			DateTime timerLifeUser = UpdateTimerProgress (timeFromServer);
			DispatchEventUpdateTimeOfLife (timerLifeUser);
			StartTimerOfLife (timerLifeUser);
		}

		/// <summary>
		/// The stop comes first so only one coroutine runs; TimerCoroutine always receives 0 for
		/// timeFromServer from here.
		/// </summary>
		public void StartTimerOfLife(DateTime timer) 
		{
			StopTimerOfLife ();
			_timerCoroutine = _appContext.StartCoroutine (TimerCoroutine (timer, 0));
		}

		private void StopTimerOfLife() 
		{
			if (_timerCoroutine != null)
			{
				_appContext.StopCoroutine (_timerCoroutine);
				_timerCoroutine = null;
			}
		}

		/// <summary>
		/// Ticks once a second, pushing the timer to subscribers. When the timer reads minute 0 and
		/// second 0 (hours are not checked), lives are recomputed and the loop ends if they reached
		/// 5.
		/// </summary>
		IEnumerator TimerCoroutine(DateTime timer, long timeFromServer)
		{
			while (true) 
			{
                DispatchEventUpdateTimeOfLife(timer);

                if (timer.Minute == 0 && timer.Second == 0) 
				{
					UpdateTimerAndLife (timeFromServer);
                    DispatchEventUpdateTimeOfLife(timer);
                    if (_currentPlayer.Lifes == 5) 
					{
                        yield break;
					}
				}

                // Any change other than a one-second drop counts as a jump and recomputes lives.
                // For example, 44 then 43 only records the second, while 44 then 42, or the wrap
                // from 0 to 59, calls UpdateTimerAndLife.
                if (_lastSeconds - timer.Second != 1) 
				{
                    _lastSeconds = timer.Second;
					timer = UpdateTimerAndLife (timeFromServer);
				} 
				else 
				{
					_lastSeconds = timer.Second;
				}
						
				// Runs on every tick, so it replaces the value that UpdateTimerAndLife may have
				// just returned.
				timer = UpdateTimerProgress (timeFromServer);

				yield return new WaitForSeconds (1.0f);
			}
		}

		public void DispatchEventUpdateTimeOfLife(DateTime timer) 
		{
			// Subscribers run synchronously; with none, nothing happens.
			if (acd != null) 
			{
				acd(timer);
			}
		}

		/// <summary>
		/// Without HasViberAuth, only onFail runs. If FriendModel has data for the level, it is
		/// sorted with Friend's default comparer and returned at once. Otherwise SocialRatingLevel
		/// is requested, and a failed request goes to onFail.
		/// </summary>
		public void GetBeatedFriends(int numberLevel, int newScore, int lastScore, Action<List<Friend>> onCompleted, Action onFail) 
		{
			if (!_appInject.ViberCommands.HasViberAuth())
			{
				if (onFail != null)
				{
					onFail ();
				}

				return;
			}

            List<Friend> friends = _appInject.FriendModel.GetBeatedFriends(numberLevel, newScore, lastScore);
			if (friends != null) 
			{
                friends.Sort();

				if (onCompleted != null) 
				{
					onCompleted (friends);
				}

				return;
			}

			_appInject.ServerCommands.SocialRatingLevel (numberLevel, (List<LevelScore> scores) => 
			{
                List<Friend> beatedFriends = _appInject.FriendModel.GetBeatedFriends(numberLevel, newScore, lastScore);
                // Inside the callback the model is read again; a reply without the level's scores
                // leaves it without them, and null is passed on.
                if (beatedFriends != null)
                    beatedFriends.Sort();
                if (onCompleted != null) 
				{
                    onCompleted (beatedFriends);
				}
			}, onFail);
		}

		/// <summary>
		/// Anonymous friends are left out for either value of hasGame; the result is sorted.
		/// </summary>
		public List<Friend> GetFriendsByGame(bool hasGame) 
		{
			List<Friend> friends = new List<Friend> ();
			foreach (KeyValuePair<string, Friend> kvp in _appInject.FriendModel.Friends) 
			{
				if (kvp.Value.IsAnonymous) 
				{
					continue;
				}
                if (kvp.Value.HasGame == hasGame) 
				{
					friends.Add (kvp.Value);
				}
			}
            friends.Sort();
			return friends;
		}

		/// <summary>
		/// Unlike GetFriendsByGame, this includes anonymous friends.
		/// </summary>
		public List<Friend> GetFriendsAllFriends() 
		{
			List<Friend> friends = new List<Friend> ();
			foreach (KeyValuePair<string, Friend> kvp in _appInject.FriendModel.Friends) 
			{
				friends.Add (kvp.Value);
			}
			friends.Sort();
			return friends;
		}

		/// <summary>
		/// Same flow as GetBeatedFriends. The player's own score is appended when one exists, so
		/// ten cached scores become eleven before sorting.
		/// </summary>
		public void GetFriendLeaderboard(int numberLevel, Action<List<LevelScore>> onCompleted, Action onFail)
		{
			if (!_appInject.ViberCommands.HasViberAuth())
			{
				if (onFail != null)
				{
					onFail ();
				}

				return;
			}

			List<LevelScore> scores = _appInject.FriendModel.GetFirst10Scores (numberLevel);
			if (scores != null) 
			{
				LevelScore playerScore = GetPlayerScore (numberLevel);
				if (playerScore != null) {
					scores.Add (playerScore);
				}

				scores.Sort ();

				if (onCompleted != null) {
					onCompleted (scores);
				}

				return;
			}

			// The reply list is not read; scores come from FriendModel again, and an empty list
			// replaces null, so onCompleted always gets a list.
			_appInject.ServerCommands.SocialRatingLevel (numberLevel, (List<LevelScore> response) => 
			{
				scores = _appInject.FriendModel.GetFirst10Scores (numberLevel);
				if (scores == null)
				{
					scores = new List<LevelScore> ();
                }

				LevelScore playerScore = GetPlayerScore (numberLevel);
				if (playerScore != null) 
				{
					scores.Add (playerScore);
				}

				scores.Sort ();

				if (onCompleted != null) 
				{
					onCompleted (scores);
				}
			}, onFail);
		}

		/// <summary>
		/// A reconnect sends the offline buffer, and downloads friend photos when HasViberAuth is
		/// true; a disconnect does nothing.
		/// </summary>
		void ConnectionServer_ConnectionStateChange (bool state)
		{
			if (state)
			{
				_appInject.OfflineService.SendBuffer ();
			}
			if (state && _appInject.ViberCommands.HasViberAuth())
			{
				_appInject.ViberCommands.DownloadFriendsPhoto ();
			}
		}

		/// <summary>
		/// Returns null when the level has no result or a zero score, so that level adds no row for
		/// the player. Otherwise the player's avatar, silhouette flag, id and name are copied onto
		/// FriendModel.CurrentPlayer, and that same Friend object is reused on every call.
		/// </summary>
		private LevelScore GetPlayerScore(int numberLevel)
		{
			LevelScore ls = new LevelScore ();
			Level level = _appInject.LevelsCommands.GetLevel (numberLevel);
			LevelResult result = level.Result;
			if (result == null || result.Scores == 0)
			{
				return null;
			}
			ls.NumberScore = result.Scores;

			Player player = _appInject.PlayerModel.CurrentPlayer;
			Friend friend = _appInject.FriendModel.CurrentPlayer;
			friend.Avatar = player.Avatar;
			friend.IsSilhouette = player.IsSilhouette;
			friend.Id = player.UserId;
			friend.UserId = player.UserId;
			friend.Name = player.Name;
			ls.Friend = friend;

			return ls;
		}
	}
}
