// Stands in for the game server's command API (the server is not here): answers each cmd_id of a form post from the
// form's fields and the store. Errors go back as {"status":"error","id":n}, which the client finds by that exact text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

internal class GameApi
{
    private const int UnknownCommand = 100;
    private const int ApiVersionIsNotCorrect = 102;
    private const int StaticVersionIsNotCorrect = 103;
    private const int AlreadyRegistered = 106;
    private const int CantFindUser = 201;
    private const int UnknownItem = 202;
    private const int NotEnoughResources = 301;
    private const int PurchaseNotVerified = 401;

    /// <summary>
    /// No address database here: every address is placed in one country.
    /// </summary>
    private const string CountryCode = "US";

    private readonly ServerStore _store;
    private Dictionary<string, string> _form;

    public GameApi(ServerStore store)
    {
        _store = store;
    }

    private class ServerError : Exception
    {
        public readonly int Id;

        public ServerError(int id)
        {
            Id = id;
        }
    }

    public string Answer(Dictionary<string, string> form)
    {
        _form = form;
        try
        {
            return JsonConvert.SerializeObject(Run(Text("cmd_id")));
        }
        catch (ServerError error)
        {
            return JsonConvert.SerializeObject(new { status = "error", id = error.Id });
        }
    }

    private object Run(string command)
    {
        switch (command)
        {
            case "hi": return Hi();
            case "register": return new { user_id = _store.CreateUser(0, Text("hwid")).id };
            case "register_android": return new { user_id = RegisterWith(u => u.android_id = Text("android_id")).id };
            case "register_ios": return new { user_id = RegisterWith(u => u.game_center_id = Text("game_center_id")).id };
            case "register_viber": return RegisterViber();
            case "login": return Login(LoginUser(), u => u.login_guest_count++);
            case "login_android": return Login(LoginUser(), u => u.android_id = Text("android_id"));
            case "login_ios": return Login(LoginUser(), u => u.game_center_id = Text("game_center_id"));
            case "login_viber": return LoginViber();
            case "geo": return new { country_code = CountryCode };
            case "ping": return new { timestamp = ServerStore.Now };
            case "request_log": return RequestLog();
            case "level_record": return LevelRecord(User());
            case "level_check": return new { };
            case "level_consume_powerup": return ConsumePowerUp(User());
            case "purchase_powerup": return PurchasePowerUp(User());
            case "purchase_live": return PurchaseLive(User());
            case "purchase_moves": return Resources(Spend(User(), _store.Constant("MOVES_RESTORE_COST")));
            case "inapp_android": return InApp();
            case "inapp_ios": return InApp();
            case "tutorial_record": return TutorialRecord(User());
            case "tutorial_reward": return TutorialReward(User());
            case "social_friends_register": return FriendsRegister(User());
            case "social_rating_progress": return RatingProgress(User());
            case "social_rating_level": return RatingLevel(User());
            case "social_invite": return Invite(User());
            case "social_gift_send": return GiftSend(User());
            case "social_gift_accept": return GiftAccept(User());
            case "social_gift_list": return new { social_gifts = User().Gifts };
            case "social_reward_claim": return RewardClaim(User());
            case "user_set_name": return SetName(User());
            case "user_set_rate_accept": return SetRate(User());
            case "cheat_gold": return Resources(Cheat(u => u.gold = Int("gold")));
            case "cheat_lives": return Resources(Cheat(u => _store.SetLives(u, Int("lives"))));
            case "cheat_social": return Resources(Cheat(SetSocial));
            case "cheat_powerup": return CheatPowerUps(User());
            case "cheat_level": return CheatLevels(User());
            case "cheat_reset": return CheatReset(User());
            default: throw new ServerError(UnknownCommand);
        }
    }

    #region Form

    private string Text(string name)
    {
        string value;
        return _form.TryGetValue(name, out value) ? value : string.Empty;
    }

    private int Int(string name)
    {
        return int.Parse(Text(name));
    }

    private string[] Decoded(string name)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(Text(name))).Split(',', StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// The user of user_id, lives brought up to date. Any auth key is taken: the client goes on after a failed login.
    /// </summary>
    private ServerUser User()
    {
        var user = _store.FindUser(Int("user_id"));
        if (user == null)
        {
            throw new ServerError(CantFindUser);
        }
        _store.UpdateLives(user);
        return user;
    }

    private object Resources(ServerUser user)
    {
        return new { timestamp = ServerStore.Now, user_model = user };
    }

    private object PowerUps(ServerUser user)
    {
        return new { timestamp = ServerStore.Now, user_model = user, user_powerups = user.PowerUps };
    }

    #endregion

    #region Greeting, registration and login

    private object Hi()
    {
        if (Text("api_version") != GameServer.ApiVersion)
        {
            throw new ServerError(ApiVersionIsNotCorrect);
        }
        if (Int("static_version") != (int)_store.Static["static_version"])
        {
            throw new ServerError(StaticVersionIsNotCorrect);
        }
        return new { status = "ok" };
    }

    private ServerUser RegisterWith(Action<ServerUser> link)
    {
        var user = _store.FindUser(Int("user_id")) ?? _store.CreateUser(0, Text("hwid"));
        link(user);
        return user;
    }

    /// <summary>
    /// The messenger account joins the guest record it comes from, or a new user when that one has an account already.
    /// </summary>
    private object RegisterViber()
    {
        if (_store.FindByViber(Text("viber_id")) != null)
        {
            throw new ServerError(AlreadyRegistered);
        }
        return new { user_id = LinkViber(_store.FindUser(Int("user_id"))).id };
    }

    private ServerUser LinkViber(ServerUser guest)
    {
        var user = guest != null && guest.viber_id.Length == 0 ? guest : _store.CreateUser(0, Text("hwid"));
        user.viber_id = Text("viber_id");
        if (guest != null)
        {
            _store.Conversions.Add(new ConversionRow { user_id = guest.id, viber_id = user.viber_id });
        }
        return user;
    }

    /// <summary>
    /// An unknown id becomes a user: the client registers only once, and keeps its id across server restarts.
    /// </summary>
    private ServerUser LoginUser()
    {
        var id = Int("user_id");
        return _store.FindUser(id) ?? _store.CreateUser(id, Text("hwid"));
    }

    private object LoginViber()
    {
        var user = _store.FindByViber(Text("viber_id")) ?? LinkViber(_store.FindUser(Int("user_id")));
        return Login(user, u =>
        {
            u.login_viber_count++;
            u.Name = Text("name").Length > 0 ? Text("name") : u.Name;
        });
    }

    private object Login(ServerUser user, Action<ServerUser> count)
    {
        count(user);
        _store.UpdateLives(user);
        user.auth_key = Guid.NewGuid().ToString("N");
        user.last_login_timestamp = ServerStore.Now;
        return new { auth_key = user.auth_key, timestamp = ServerStore.Now, gamestate = _store.GameState(user) };
    }

    private object RequestLog()
    {
        lock (_store.Logs)
        {
            _store.Logs.Add(new LogRow { id = _store.NextRowId(), hwid = Text("hwid"), log_text = Text("log_text"), request_timestamp = ServerStore.Now });
        }
        return new { };
    }

    #endregion

    #region Levels and tutorials

    /// <summary>
    /// Counts the play; a win keeps the best stars and score, anything else costs a life.
    /// </summary>
    private object LevelRecord(ServerUser user)
    {
        var levelId = Int("level_id");
        LevelRow level;
        if (!user.Levels.TryGetValue(levelId, out level))
        {
            level = new LevelRow { id = _store.NextRowId(), user_id = user.id.ToString(), level_id = levelId };
            user.Levels[levelId] = level;
        }
        level.statistics.total_count++;
        if (Int("completion_state") == _store.Constant("LEVEL_COMPLETION_STATE_GOAL_REACHED"))
        {
            level.statistics.win_count++;
            level.statistics.three_stars_count += Int("stars") == 3 ? 1 : 0;
            level.stars = Math.Max(level.stars, Int("stars"));
            level.score = Math.Max(level.score, Int("score"));
            level.moves = Int("moves");
            level.completion_state = Int("completion_state");
        }
        else
        {
            level.statistics.lose_count++;
            _store.SetLives(user, Math.Max(user.lives - 1, 0));
        }
        return new { timestamp = ServerStore.Now, user_model = user, user_level = user.Levels.Values };
    }

    private object ConsumePowerUp(ServerUser user)
    {
        var powerUp = _store.PowerUp(user, Int("powerup_id"));
        if (powerUp.count == 0)
        {
            throw new ServerError(NotEnoughResources);
        }
        powerUp.count--;
        return PowerUps(user);
    }

    /// <summary>
    /// Records the tutorial; the first completion of one with a reward leaves the reward pending.
    /// No reward gives no list: the client claims the first of a list at once.
    /// </summary>
    private object TutorialRecord(ServerUser user)
    {
        var tutorialId = Int("tutorial_id");
        var completed = _store.Constant("TUTORIAL_COMPLETION_STATE_COMPLETED");
        var first = !user.Tutorials.Any(t => t.tutorial_id == tutorialId && t.completion_state == completed);
        user.Tutorials.RemoveAll(t => t.tutorial_id == tutorialId);
        user.Tutorials.Add(new TutorialRow
        {
            id = _store.NextRowId(),
            user_id = user.id.ToString(),
            tutorial_id = tutorialId,
            perma_spent_powerup_id = Int("powerup_id"),
            perma_spent_powerup_count = Int("powerup_count"),
            completion_state = Int("completion_state")
        });
        var tutorial = _store.Tutorial(tutorialId);
        TutorialRewardRow[] rewards = null;
        if (first && Int("completion_state") == completed && tutorial != null
            && ((int)tutorial["reward_gold"] > 0 || (int)tutorial["reward_perma_powerup_count"] > 0))
        {
            var reward = new TutorialRewardRow
            {
                id = _store.NextRowId(),
                user_id = user.id,
                tutorial_id = tutorialId,
                gold = (int)tutorial["reward_gold"],
                powerup_id = (int)tutorial["reward_perma_powerup_id"],
                powerup_count = (int)tutorial["reward_perma_powerup_count"]
            };
            user.TutorialRewards.Add(reward);
            rewards = new[] { reward };
        }
        return new { timestamp = ServerStore.Now, user_model = user, user_powerup = user.PowerUps, user_tutorial_rewards = rewards };
    }

    private object TutorialReward(ServerUser user)
    {
        var reward = user.TutorialRewards.FirstOrDefault(r => r.id == Int("tutorial_reward_id"));
        if (reward == null)
        {
            throw new ServerError(UnknownItem);
        }
        user.TutorialRewards.Remove(reward);
        user.gold += reward.gold;
        if (reward.powerup_count > 0)
        {
            _store.PowerUp(user, reward.powerup_id).count += reward.powerup_count;
        }
        return new { timestamp = ServerStore.Now, user_model = user, user_powerup = user.PowerUps };
    }

    #endregion

    #region Purchases

    private ServerUser Spend(ServerUser user, int gold)
    {
        if (user.gold < gold)
        {
            throw new ServerError(NotEnoughResources);
        }
        user.gold -= gold;
        return user;
    }

    private object PurchasePowerUp(ServerUser user)
    {
        var powerUp = _store.StaticList("powerups").First(p => (int)p["id"] == Int("powerup_id"));
        Spend(user, (int)powerUp["condition_gold"]);
        _store.PowerUp(user, Int("powerup_id")).count += (int)powerUp["reward_count"];
        return PowerUps(user);
    }

    private object PurchaseLive(ServerUser user)
    {
        Spend(user, _store.Constant("FULL_LIFES_RESTORE_COST"));
        _store.SetLives(user, _store.Constant("MAX_LIVES_COUNT"));
        return Resources(user);
    }

    /// <summary>
    /// A purchase pays only when the store's signature over its data verifies with the store's key. Billing here
    /// signs nothing and no key is held, so no receipt verifies and nothing is paid.
    /// </summary>
    private object InApp()
    {
        User();
        throw new ServerError(PurchaseNotVerified);
    }

    #endregion

    #region Social

    private object FriendsRegister(ServerUser user)
    {
        foreach (var viberId in Text("friends").Split('|', StringSplitOptions.RemoveEmptyEntries))
        {
            if (!user.Friends.Any(f => f.friend_viber_id == viberId))
            {
                user.Friends.Add(new FriendRow { id = _store.NextRowId(), user_id = user.id, friend_viber_id = viberId });
            }
        }
        return new { timestamp = ServerStore.Now, user_friends = _store.Friends(user) };
    }

    private IEnumerable<ServerUser> FriendAccounts(ServerUser user)
    {
        return _store.Friends(user).Where(f => f.friend_user_id != 0).Select(f => _store.FindUser(f.friend_user_id));
    }

    private object RatingProgress(ServerUser user)
    {
        return new { friends_progress = FriendAccounts(user).Select(f => new { user_id = f.id, level_id = _store.LastUnlockedLevel(f) }) };
    }

    private object RatingLevel(ServerUser user)
    {
        var levelId = Int("level_id");
        var friends = FriendAccounts(user).Where(f => f.Levels.ContainsKey(levelId) && f.Levels[levelId].score > 0);
        return new { level_progress = friends.Select(f => new { user_id = f.id, level_id = levelId, f.Levels[levelId].stars, f.Levels[levelId].score }) };
    }

    private FriendRow Friend(ServerUser user)
    {
        var friend = _store.Friends(user).FirstOrDefault(f => f.id == Int("user_friend_id"));
        if (friend == null)
        {
            throw new ServerError(UnknownItem);
        }
        return friend;
    }

    private object SocialAnswer(ServerUser user, FriendRow friend, List<SocialRewardRow> rewards)
    {
        return new { timestamp = ServerStore.Now, user_model = user, user_friend_model = new[] { friend }, social_rewards = rewards };
    }

    private object Invite(ServerUser user)
    {
        var friend = Friend(user);
        friend.invite_count = ServerStore.Now - friend.invite_timestamp < _store.Constant("SOCIAL_INVITE_COOLDOWN") ? friend.invite_count + 1 : 1;
        friend.invite_timestamp = ServerStore.Now;
        return SocialAnswer(user, friend, _store.AddSocialExp(user, _store.Constant("SOCIAL_INVITE_SOCIAL_EXP_REWARD")));
    }

    /// <summary>
    /// A friend with an account gets the gift in their list.
    /// </summary>
    private object GiftSend(ServerUser user)
    {
        var friend = Friend(user);
        friend.gift_count = ServerStore.Now - friend.gift_timestamp < _store.Constant("SOCIAL_GIFT_COOLDOWN") ? friend.gift_count + 1 : 1;
        friend.gift_timestamp = ServerStore.Now;
        if (friend.friend_user_id != 0)
        {
            _store.FindUser(friend.friend_user_id).Gifts.Add(new GiftRow
            {
                id = _store.NextRowId(),
                sender_user_id = user.id,
                receiver_user_id = friend.friend_user_id,
                timestamp = ServerStore.Now,
                sender_user_model = new { user.id, user.viber_id }
            });
        }
        return SocialAnswer(user, friend, _store.AddSocialExp(user, _store.Constant("SOCIAL_GIFT_SOCIAL_EXP_REWARD")));
    }

    private object GiftAccept(ServerUser user)
    {
        var gift = user.Gifts.FirstOrDefault(g => g.id == Int("social_gift_id"));
        if (gift == null)
        {
            throw new ServerError(UnknownItem);
        }
        user.Gifts.Remove(gift);
        AddLives(user, _store.Constant("SOCIAL_GIFT_LIFE_REWARD"));
        return new { timestamp = ServerStore.Now, user_model = user, social_gifts = new[] { gift } };
    }

    private void AddLives(ServerUser user, int lives)
    {
        _store.SetLives(user, Math.Max(user.lives, Math.Min(user.lives + lives, _store.Constant("MAX_LIVES_COUNT"))));
    }

    private object RewardClaim(ServerUser user)
    {
        var reward = user.SocialRewards.FirstOrDefault(r => r.id == Int("social_reward_id"));
        if (reward == null)
        {
            throw new ServerError(UnknownItem);
        }
        user.SocialRewards.Remove(reward);
        user.gold += reward.gold;
        AddLives(user, reward.life);
        if (reward.powerup_count > 0)
        {
            _store.PowerUp(user, reward.powerup_id).count += reward.powerup_count;
        }
        return new { timestamp = ServerStore.Now, user_model = user, user_powerups = user.PowerUps, social_rewards = new[] { reward } };
    }

    #endregion

    #region User

    private object SetName(ServerUser user)
    {
        user.Name = Text("name");
        return new { status = "ok" };
    }

    private object SetRate(ServerUser user)
    {
        user.rate_accept = Int("rate_accept");
        user.rate_accept_timestamp = ServerStore.Now;
        return Resources(user);
    }

    #endregion

    #region Cheats

    private ServerUser Cheat(Action<ServerUser> change)
    {
        var user = User();
        change(user);
        return user;
    }

    private void SetSocial(ServerUser user)
    {
        user.social_exp = Int("social_exp");
        user.social_level = Int("social_level");
        user.social_sublevel = Int("social_sublevel");
    }

    /// <summary>
    /// powerups: Base64 of "id:count,id:count".
    /// </summary>
    private object CheatPowerUps(ServerUser user)
    {
        foreach (var pair in Decoded("powerups").Select(p => p.Split(':')))
        {
            _store.PowerUp(user, int.Parse(pair[0])).count = int.Parse(pair[1]);
        }
        return PowerUps(user);
    }

    /// <summary>
    /// levels: Base64 of "level_id:stars:score:moves:completion_state,..." replacing the user's levels, each as won
    /// once; entries with completion state 0 (the reset entry) leave no level.
    /// </summary>
    private object CheatLevels(ServerUser user)
    {
        user.Levels.Clear();
        foreach (var fields in Decoded("levels").Select(l => l.Split(':').Select(int.Parse).ToArray()).Where(f => f[4] != 0))
        {
            user.Levels[fields[0]] = new LevelRow
            {
                id = _store.NextRowId(),
                user_id = user.id.ToString(),
                level_id = fields[0],
                stars = fields[1],
                score = fields[2],
                moves = fields[3],
                completion_state = fields[4],
                statistics = new LevelStatisticsRow { total_count = 1, win_count = 1, three_stars_count = fields[1] == 3 ? 1 : 0 }
            };
        }
        return new { user_levels = user.Levels.Values, user_tutorial = user.Tutorials, user_powerups = user.PowerUps };
    }

    private object CheatReset(ServerUser user)
    {
        _store.ResetProgress(user);
        return new { timestamp = ServerStore.Now, gamestate = _store.GameState(user) };
    }

    #endregion
}
