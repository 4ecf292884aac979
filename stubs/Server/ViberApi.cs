// Stands in for the messenger's REST API (the messenger is not here): each access token the app brings back from
// sign-in is one messenger user, known from then on; a user's address book holds every other known user, marked as
// having the game once the game server has an account for them. Statuses as the messenger's: 0 ok, 2 invalid token,
// 5 receiver not registered.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal class ViberApi
{
    private const int Ok = 0;
    private const int InvalidAuthToken = 2;
    private const int ReceiverNotRegistered = 5;

    /// <summary>
    /// The destination of a message that is sent to no friend.
    /// </summary>
    private const string NoReceiver = "0";

    /// <summary>
    /// The destination of each message sent so far, in order.
    /// </summary>
    public readonly List<string> SentTo = new List<string>();

    private readonly ServerStore _store;

    public ViberApi(ServerStore store)
    {
        _store = store;
    }

    /// <summary>
    /// The JSON answer to a request on path, or null for a path the messenger does not have.
    /// </summary>
    public string Answer(string path, string body)
    {
        var request = JObject.Parse(body);
        var profile = Profile((string)request["token"]);
        if (profile == null)
        {
            return Status(InvalidAuthToken);
        }
        switch (path)
        {
            case "/get_user_profile":
                return JsonConvert.SerializeObject(new { status = Ok, profile.Id, profile.Name, profile.Photo });
            case "/get_friend_list":
                var book = _store.ViberProfiles.Values.Where(p => p != profile)
                    .ToDictionary(p => p.Id, p => new { p.Name, p.Photo, Has = _store.FindByViber(p.Id) != null });
                return JsonConvert.SerializeObject(new { status = Ok, AppAddressBook = book });
            case "/send_message":
                var dest = (string)request["dest"];
                lock (SentTo)
                {
                    SentTo.Add(dest);
                }
                return Status(dest == NoReceiver || _store.ViberProfiles.Values.Any(p => p.Id == dest) ? Ok : ReceiverNotRegistered);
            case "/set_playing_status":
                return Status(Ok);
            default:
                return null;
        }
    }

    private string Status(int status)
    {
        return JsonConvert.SerializeObject(new { status });
    }

    private ViberProfile Profile(string token)
    {
        if (string.IsNullOrEmpty(token))
        {
            return null;
        }
        ViberProfile profile;
        if (!_store.ViberProfiles.TryGetValue(token, out profile))
        {
            var number = _store.ViberProfiles.Count + 1;
            profile = new ViberProfile { Id = "viber" + number, Name = "User " + number, Photo = "viber" + number };
            _store.ViberProfiles[token] = profile;
        }
        return profile;
    }
}

internal class ViberProfile
{
    public string Id;
    public string Name;
    public string Photo;
}
