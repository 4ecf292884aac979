using Modules.App.View.UI.Base;

namespace Modules.App.View.UI.Windows
{
    /// <summary>
    /// Full-screen window shown while the map or a level is loading.
    /// </summary>
    public class LoadingWindow : UIViewBase
    {
    }
}
