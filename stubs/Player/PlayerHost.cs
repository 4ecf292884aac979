// The Unity player stand-in: starts the game-server stand-in, registers the scene builders, loads
// the Preloader scene and carries out the player's commands between frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Modules.App.View.UI.Base;
using Modules.Game.Setup;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class PlayerHost
{
    /// <summary>
    /// Starts the server stand-in (once a process; its store is the file among the saves) and the game, with its
    /// saves under persistentDataPath.
    /// </summary>
    public static void Start(string persistentDataPath)
    {
        Engine.Reset();
        Directory.CreateDirectory(persistentDataPath);
        Application.SetPersistentDataPath(persistentDataPath);
        // The server stand-in listens where the game's settings send its requests.
        var settings = JObject.Parse(File.ReadAllText(Path.Combine(Resources.RootPath, "BuildEnvironment.json")));
        var server = new Uri((string)settings["_serverConfiguration"]["RequestURL"]).GetLeftPart(UriPartial.Authority) + "/";
        var staticData = Path.Combine(Resources.RootPath, "static_data.json");
        GameServer.Start(server, staticData, Path.Combine(persistentDataPath, "game-server.json"));
        // The device's store sells the game's in-app products (the store's own prices are not here).
        IAPManager.StoreCatalogue.Clear();
        foreach (var inapp in JObject.Parse(File.ReadAllText(staticData))["inapps"])
        {
            IAPManager.StoreCatalogue.Add(new IAPProduct { productId = (string)inapp["package_id"], formattedPrice = "$0.99", price = "0.99", currencyCode = "USD" });
        }
        Scenes.Register();
        SceneManager.LoadScene("Preloader");
    }

    /// <summary>
    /// Carries out one command line and returns what it prints.
    /// </summary>
    public static string Execute(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return string.Empty;
        }
        var args = words.Skip(1).ToArray();
        switch (words[0])
        {
            case "tap": return Tap(args);
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true)); return string.Empty;
            case "send": GameObject.Find(args[0]).SendMessage(args[1], string.Join(" ", args.Skip(2))); return string.Empty;
            case "dialog": return MNPopup.Answer(ParseDialog(args[0])) ? string.Empty : "no dialog is open";
            case "move": Game().Move(int.Parse(args[0])); return string.Empty;
            case "power": Game().ActivatePowerUp((m3core.v3.type.TypePower)Enum.Parse(typeof(m3core.v3.type.TypePower), args[0], true)); return string.Empty;
            case "nomoves": Game().NoPossibleMoves(); return string.Empty;
            case "addmoves": Game().AddMoves(int.Parse(args[0])); return string.Empty;
            case "pause": Engine.Pause(true); Thread.Sleep(TimeSpan.FromSeconds(float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture))); Engine.Pause(false); return string.Empty;
            case "server": if (args[0] == "lose") GameServer.IsDownFor = args[1]; else GameServer.IsDown = args[0] == "down"; return string.Empty;
            case "wait": Engine.RunFor(float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture)); return string.Empty;
            case "screen": return Screen();
            case "quit": Application.Quit(); return string.Empty;
            default: return "unknown command: " + words[0];
        }
    }

    private static GameController Game()
    {
        return UnityEngine.Object.FindObjectOfType<GameController>();
    }

    private static MNDialogResult ParseDialog(string answer)
    {
        switch (answer)
        {
            case "yes": return MNDialogResult.YES;
            case "no": return MNDialogResult.NO;
            default: return MNDialogResult.CLOSED;
        }
    }

    /// <summary>
    /// What a touch on a button wired in the scene does: calls a public method of the visible
    /// component of that type (the index-th one), with the arguments converted to its parameters.
    /// </summary>
    private static string Tap(string[] args)
    {
        var target = args[0].Split('#');
        var index = target.Length > 1 ? int.Parse(target[1]) : 0;
        var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => t.Name == target[0] && typeof(Component).IsAssignableFrom(t));
        if (type == null)
        {
            return "no type " + target[0];
        }
        var found = UnityEngine.Object.FindObjectsOfType(type, false);
        if (found.Length <= index)
        {
            return "no visible " + args[0];
        }
        var values = args.Skip(2).ToArray();
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == args[1] && m.GetParameters().Length == values.Length);
        if (method == null)
        {
            return "no method " + args[1] + " on " + type.Name;
        }
        var parameters = method.GetParameters();
        var converted = new object[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            var parameterType = parameters[i].ParameterType;
            converted[i] = parameterType.IsEnum
                ? Enum.Parse(parameterType, values[i], true)
                : Convert.ChangeType(values[i], parameterType, System.Globalization.CultureInfo.InvariantCulture);
        }
        try
        {
            method.Invoke(found[index], converted);
        }
        catch (TargetInvocationException exception)
        {
            // As Unity's event system does, what the click throws is logged and the app goes on.
            Debug.LogException(exception.InnerException);
            return "tap threw " + exception.InnerException.GetType().Name + "\n";
        }
        return string.Empty;
    }

    /// <summary>
    /// Each visible view with the texts shown on it.
    /// </summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        foreach (var view in UnityEngine.Object.FindObjectsOfType<UIViewBase>())
        {
            var texts = view.GetComponentsInChildren<Text>(false)
                .Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.name + "=\"" + t.text + "\"");
            text.AppendLine(view.GetType().Name + ": " + string.Join(", ", texts));
        }
        return text.ToString();
    }
}
