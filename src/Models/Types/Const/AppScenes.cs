/*
 * Holds four scene-name strings as static read-only fields; the instance constructor does nothing.
 */
namespace Modules.App.Models.Types.Const
{
    public class AppScenes
    {
        public AppScenes()
        {
        }

        public static readonly string Preloader = "Preloader";
        public static readonly string App = "App";
        public static readonly string UI = "UI";
        public static readonly string Lobby = "Lobby";
    }
}
