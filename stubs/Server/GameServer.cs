// Stands in for the game server and the messenger's REST API (neither is here): an HttpListener on 127.0.0.1 that
// answers POST /api (the game commands), GET /api/bin/static.json (the static data file it was started with),
// POST /viber/... (the messenger) and GET /share/photo/{id} (a blank image). One request at a time; the store is
// written to its file after each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class GameServer
{
    /// <summary>
    /// A 1x1 transparent GIF.
    /// </summary>
    private static readonly byte[] BlankImage = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7");

    /// <summary>
    /// The API version the server speaks; a greeting from a client of another version is refused.
    /// </summary>
    public static string ApiVersion = "1";

    /// <summary>
    /// While set, every request gets HTTP 503, as when the server cannot be reached.
    /// </summary>
    public static bool IsDown;

    /// <summary>
    /// While set, the next request of this command (cmd_id), or of this path, gets HTTP 503, as when the server is
    /// lost just then; it is then cleared.
    /// </summary>
    public static string IsDownFor;

    private static HttpListener _listener;
    private static ServerStore _store;
    private static GameApi _game;
    private static ViberApi _viber;

    /// <summary>
    /// Starts listening on prefix (e.g. "http://127.0.0.1:8765/"), once a process, with the store as the file at
    /// storePath left it; a later call only takes the store from that file again, as a restarted player meets the
    /// server.
    /// </summary>
    public static void Start(string prefix, string staticDataPath, string storePath)
    {
        _store = new ServerStore(staticDataPath, storePath);
        _game = new GameApi(_store);
        _viber = new ViberApi(_store);
        if (_listener != null)
        {
            return;
        }
        _listener = new HttpListener();
        _listener.Prefixes.Add(prefix);
        _listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Lists a device in the server's admin_devices, or takes it off, as the server's operators do for a tester's
    /// device; the server must be started.
    /// </summary>
    public static void SetAdminDevice(string hwid, bool isAdmin)
    {
        _store.SetAdminDevice(hwid, isAdmin);
    }

    /// <summary>
    /// The log_text of each request_log received so far, in order.
    /// </summary>
    public static string[] LogTexts()
    {
        lock (_store.Logs)
        {
            return _store.Logs.Select(log => log.log_text).ToArray();
        }
    }

    /// <summary>
    /// The destination of each messenger message received so far, in order.
    /// </summary>
    public static string[] ViberMessages()
    {
        lock (_viber.SentTo)
        {
            return _viber.SentTo.ToArray();
        }
    }

    private static void Serve()
    {
        while (true)
        {
            var context = _listener.GetContext();
            try
            {
                Answer(context);
                _store.Save();
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("game server: " + exception);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }
    }

    private static void Answer(HttpListenerContext context)
    {
        if (IsDown)
        {
            context.Response.StatusCode = 503;
            return;
        }
        var path = context.Request.Url.AbsolutePath;
        string body;
        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        var form = path == "/api" ? ParseForm(body) : null;
        if (IsDownFor != null && IsDownFor == (form == null ? path : form.GetValueOrDefault("cmd_id")))
        {
            IsDownFor = null;
            context.Response.StatusCode = 503;
            return;
        }

        if (path == "/api" && context.Request.HttpMethod == "POST")
        {
            Write(context, "application/json", _game.Answer(form));
        }
        else if (path == "/api/bin/static.json")
        {
            Write(context, "application/json", _store.StaticFile);
        }
        else if (path.StartsWith("/viber/"))
        {
            Write(context, "application/json", _viber.Answer(path.Substring("/viber".Length), body));
        }
        else if (path.StartsWith("/share/photo/"))
        {
            Write(context, "image/gif", BlankImage);
        }
        else
        {
            context.Response.StatusCode = 404;
        }
    }

    private static void Write(HttpListenerContext context, string contentType, string text)
    {
        if (text == null)
        {
            context.Response.StatusCode = 404;
            return;
        }
        Write(context, contentType, Encoding.UTF8.GetBytes(text));
    }

    private static void Write(HttpListenerContext context, string contentType, byte[] bytes)
    {
        context.Response.ContentType = contentType;
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// An application/x-www-form-urlencoded body.
    /// </summary>
    private static Dictionary<string, string> ParseForm(string body)
    {
        var form = new Dictionary<string, string>();
        foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var equals = pair.IndexOf('=');
            var name = equals < 0 ? pair : pair.Substring(0, equals);
            form[WebUtility.UrlDecode(name)] = equals < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(equals + 1));
        }
        return form;
    }
}
