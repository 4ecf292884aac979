// Stand-in for the match-3 core (Modules.Game): its extension methods. The app calls none; the type
// is here because the app's usings name its namespace.
namespace Modules.Game.Core.Common.Extention
{
    public static class CoreExtention
    {
    }
}
