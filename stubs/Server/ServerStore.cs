// Stands in for the game server's storage (the server is not here): the static data it was started with and its
// users with their progress, resources, friends, gifts and pending rewards, and the messenger's users, kept in a
// file between starts as a server keeps its data. Rows are written as the client reads them (snake_case fields);
// what the client does not read is marked [JsonIgnore], and the file holds it too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

internal class ServerStore
{
    public readonly byte[] StaticFile;
    public readonly JObject Static;
    public readonly List<ServerUser> Users = new List<ServerUser>();
    public readonly List<ConversionRow> Conversions = new List<ConversionRow>();
    public readonly List<LogRow> Logs = new List<LogRow>();
    /// <summary>
    /// The messenger's users by the access token that stands for each.
    /// </summary>
    public readonly Dictionary<string, ViberProfile> ViberProfiles = new Dictionary<string, ViberProfile>();

    private static readonly JsonSerializerSettings EveryField = new JsonSerializerSettings { ContractResolver = new EveryFieldResolver() };

    private readonly string _path;
    private int _lastUserId;
    private int _lastRowId;

    /// <summary>
    /// The store as its file at path left it, or a new one when there is no file.
    /// </summary>
    public ServerStore(string staticDataPath, string path)
    {
        StaticFile = File.ReadAllBytes(staticDataPath);
        Static = JObject.Parse(File.ReadAllText(staticDataPath));
        _path = path;
        if (File.Exists(path))
        {
            var saved = JsonConvert.DeserializeObject<SavedStore>(File.ReadAllText(path), EveryField);
            Users.AddRange(saved.Users);
            Conversions.AddRange(saved.Conversions);
            foreach (var profile in saved.ViberProfiles)
            {
                ViberProfiles.Add(profile.Key, profile.Value);
            }
            Static["admin_devices"] = saved.AdminDevices;
            _lastUserId = saved.LastUserId;
            _lastRowId = saved.LastRowId;
        }
    }

    public void Save()
    {
        var saved = new SavedStore
        {
            Users = Users, Conversions = Conversions, ViberProfiles = ViberProfiles,
            AdminDevices = (JArray)Static["admin_devices"], LastUserId = _lastUserId, LastRowId = _lastRowId
        };
        // Written beside it and moved over it, so a start that reads the file meanwhile never meets half of it.
        File.WriteAllText(_path + ".tmp", JsonConvert.SerializeObject(saved, EveryField));
        File.Move(_path + ".tmp", _path, true);
    }

    private class SavedStore
    {
        public List<ServerUser> Users;
        public List<ConversionRow> Conversions;
        public Dictionary<string, ViberProfile> ViberProfiles;
        public JArray AdminDevices;
        public int LastUserId;
        public int LastRowId;
    }

    /// <summary>
    /// Writes the fields marked [JsonIgnore] as well.
    /// </summary>
    private class EveryFieldResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            property.Ignored = false;
            return property;
        }
    }

    /// <summary>
    /// Unix seconds.
    /// </summary>
    public static long Now
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    public int Constant(string name)
    {
        return int.Parse((string)StaticList("constants").First(c => (string)c["name"] == name)["value"]);
    }

    public IEnumerable<JToken> StaticList(string name)
    {
        return Static[name] as JArray ?? new JArray();
    }

    public JToken Tutorial(int tutorialId)
    {
        return StaticList("locations").SelectMany(l => l["levels"]).Select(l => l["tutorial"])
            .FirstOrDefault(t => t.HasValues && (int)t["id"] == tutorialId);
    }

    public int NextRowId()
    {
        return ++_lastRowId;
    }

    public ServerUser FindUser(int id)
    {
        return Users.FirstOrDefault(u => u.id == id);
    }

    public ServerUser FindByViber(string viberId)
    {
        return Users.FirstOrDefault(u => u.viber_id.Length > 0 && u.viber_id == viberId);
    }

    /// <summary>
    /// A new user with the register resources; id 0 takes the next free id.
    /// </summary>
    public ServerUser CreateUser(int id, string hwid)
    {
        _lastUserId = id == 0 ? _lastUserId + 1 : Math.Max(_lastUserId, id);
        var user = new ServerUser { id = id == 0 ? _lastUserId : id, Hwid = hwid };
        ResetProgress(user);
        Users.Add(user);
        return user;
    }

    public void ResetProgress(ServerUser user)
    {
        user.gold = Constant("REGISTER_GOLD_COUNT");
        user.lives = Constant("REGISTER_LIVES_COUNT");
        user.lives_timestamp = Now;
        user.social_exp = 0;
        user.social_level = 1;
        SetSocialSublevel(user);
        user.rate_accept = Constant("RATE_NO_DECISION");
        user.Levels.Clear();
        user.Tutorials.Clear();
        user.TutorialRewards.Clear();
        user.SocialRewards.Clear();
        user.PowerUps.Clear();
        foreach (var powerUp in StaticList("powerups"))
        {
            user.PowerUps.Add(new PowerUpRow { id = NextRowId(), user_id = user.id, powerup_id = (int)powerUp["id"] });
        }
    }

    public PowerUpRow PowerUp(ServerUser user, int powerUpId)
    {
        return user.PowerUps.First(p => p.powerup_id == powerUpId);
    }

    /// <summary>
    /// Gives back the lives whose regeneration time has passed since lives_timestamp; life n takes
    /// LIVE_n_REGENERATION_TIMER seconds.
    /// </summary>
    public void UpdateLives(ServerUser user)
    {
        while (user.lives < Constant("MAX_LIVES_COUNT") && Now >= user.lives_timestamp + LifeTimer(user.lives))
        {
            user.lives_timestamp += LifeTimer(user.lives);
            user.lives++;
        }
    }

    /// <summary>
    /// Regeneration starts when the lives drop below the maximum.
    /// </summary>
    public void SetLives(ServerUser user, int lives)
    {
        var max = Constant("MAX_LIVES_COUNT");
        if (user.lives >= max && lives < max)
        {
            user.lives_timestamp = Now;
        }
        user.lives = lives;
    }

    private int LifeTimer(int lives)
    {
        return Constant("LIVE_" + (lives + 1) + "_REGENERATION_TIMER");
    }

    /// <summary>
    /// Adds social points, counted within the social level as the client counts them: the level's last step moves the
    /// user to the next level with the points beyond it. Each step reached gives its social rewards, pending until
    /// claimed.
    /// </summary>
    public List<SocialRewardRow> AddSocialExp(ServerUser user, int exp)
    {
        var before = user.social_exp;
        user.social_exp += exp;
        var steps = StaticList("social_exp").Where(s => (int)s["level"] == user.social_level).ToList();
        var rewards = new List<SocialRewardRow>();
        foreach (var step in steps.Where(s => (int)s["exp"] > before && (int)s["exp"] <= user.social_exp))
        {
            foreach (var reward in StaticList("social_rewards").Where(r => (int)r["social_exp_id"] == (int)step["id"]))
            {
                var powerUp = reward["powerup"].Children().FirstOrDefault();
                var row = new SocialRewardRow
                {
                    id = NextRowId(),
                    user_id = user.id,
                    social_reward_id = (int)reward["id"],
                    timestamp = Now,
                    gold = (int)reward["reward_gold"],
                    life = (int)reward["reward_life"],
                    powerup_id = powerUp == null ? 0 : (int)powerUp["powerup_id"],
                    powerup_count = powerUp == null ? 0 : (int)powerUp["powerup_count"]
                };
                user.SocialRewards.Add(row);
                rewards.Add(row);
            }
        }
        if (steps.Count > 0 && (int)steps[steps.Count - 1]["exp"] <= user.social_exp)
        {
            user.social_exp -= (int)steps[steps.Count - 1]["exp"];
            user.social_level++;
        }
        SetSocialSublevel(user);
        return rewards;
    }

    private void SetSocialSublevel(ServerUser user)
    {
        var step = StaticList("social_exp").Where(s => (int)s["level"] == user.social_level && (int)s["exp"] <= user.social_exp)
            .OrderBy(s => (int)s["exp"]).LastOrDefault();
        user.social_sublevel = step == null ? 1 : (int)step["sublevel"];
    }

    /// <summary>
    /// The user's friend rows, each pointing at the friend's account once the friend has one.
    /// </summary>
    public List<FriendRow> Friends(ServerUser user)
    {
        foreach (var friend in user.Friends)
        {
            var account = FindByViber(friend.friend_viber_id);
            friend.friend_user_id = account == null ? 0 : account.id;
        }
        return user.Friends;
    }

    /// <summary>
    /// The level after the furthest won one.
    /// </summary>
    public int LastUnlockedLevel(ServerUser user)
    {
        var won = user.Levels.Values.Where(l => l.statistics.win_count > 0).Select(l => l.level_id).DefaultIfEmpty(0).Max();
        return Math.Min(won + 1, StaticList("locations").Sum(l => l["levels"].Count()));
    }

    public void SetAdminDevice(string hwid, bool isAdmin)
    {
        var devices = (JArray)Static["admin_devices"];
        foreach (var device in devices.Where(d => (string)d == hwid).ToList())
        {
            device.Remove();
        }
        if (isAdmin)
        {
            devices.Add(hwid);
        }
    }

    public object GameState(ServerUser user)
    {
        return new
        {
            user_model = user,
            user_tutorial = user.Tutorials,
            user_tutorial_rewards = user.TutorialRewards,
            user_powerup = user.PowerUps,
            user_level = user.Levels.Values,
            user_friends = Friends(user),
            social_gifts = user.Gifts,
            social_rewards = user.SocialRewards,
            account_conversion = Conversions.Where(c => c.viber_id == user.viber_id),
            is_admin = StaticList("admin_devices").Any(d => (string)d == user.Hwid) ? 1 : 0
        };
    }
}

internal class ServerUser
{
    public int id;
    public string auth_key = string.Empty;
    public string android_id = string.Empty;
    public string game_center_id = string.Empty;
    public string facebook_id = string.Empty;
    public string viber_id = string.Empty;
    public string split_id = string.Empty;
    public long last_login_timestamp;
    public long lives_timestamp;
    public int gold;
    public int lives;
    public int social_exp;
    public int social_sublevel;
    public int social_level;
    public int inapps_count;
    public int login_guest_count;
    public int login_viber_count;
    public int rate_accept;
    public long rate_accept_timestamp;

    [JsonIgnore] public string Hwid;
    [JsonIgnore] public string Name = string.Empty;
    [JsonIgnore] public readonly Dictionary<int, LevelRow> Levels = new Dictionary<int, LevelRow>();
    [JsonIgnore] public readonly List<TutorialRow> Tutorials = new List<TutorialRow>();
    [JsonIgnore] public readonly List<TutorialRewardRow> TutorialRewards = new List<TutorialRewardRow>();
    [JsonIgnore] public readonly List<PowerUpRow> PowerUps = new List<PowerUpRow>();
    [JsonIgnore] public readonly List<FriendRow> Friends = new List<FriendRow>();
    [JsonIgnore] public readonly List<GiftRow> Gifts = new List<GiftRow>();
    [JsonIgnore] public readonly List<SocialRewardRow> SocialRewards = new List<SocialRewardRow>();
}

internal class LevelRow
{
    public int id;
    public string user_id;
    public int level_id;
    public int stars;
    public int score;
    public int moves;
    public int completion_state;
    public LevelStatisticsRow statistics = new LevelStatisticsRow();
}

internal class LevelStatisticsRow
{
    public int total_count;
    public int win_count;
    public int lose_count;
    public int three_stars_count;
}

internal class TutorialRow
{
    public int id;
    public string user_id;
    public int tutorial_id;
    public int perma_spent_powerup_id;
    public int perma_spent_powerup_count;
    public int completion_state;
}

internal class TutorialRewardRow
{
    public int id;
    public int user_id;
    public int tutorial_id;
    public int powerup_id;
    public int powerup_count;
    public int gold;
}

internal class PowerUpRow
{
    public int id;
    public int user_id;
    public int powerup_id;
    public int count;
}

internal class FriendRow
{
    public int id;
    public int user_id;
    public int friend_user_id;
    public string friend_viber_id;
    public long gift_timestamp;
    public int gift_count;
    public long invite_timestamp;
    public int invite_count;
}

internal class GiftRow
{
    public int id;
    public int sender_user_id;
    public int receiver_user_id;
    public long timestamp;
    public object sender_user_model;
}

internal class SocialRewardRow
{
    public int id;
    public int user_id;
    public int social_reward_id;
    public long timestamp;
    public int gold;
    public int life;
    public int powerup_id;
    public int powerup_count;
}

internal class ConversionRow
{
    public int user_id;
    public string viber_id;
}

internal class LogRow
{
    public int id;
    public string hwid;
    public string log_text;
    public long request_timestamp;
}
