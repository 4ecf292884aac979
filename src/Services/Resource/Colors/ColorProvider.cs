using Modules.App.Services.Base;
using UnityEngine;

namespace Modules.App.Services.Resource.Colors
{
    /// <summary>
    /// Gives the app's colours by name (the AppColors names).
    /// </summary>
    public class ColorProvider : MonoServiceBase
    {
        /// <summary>
        /// The colours are art, which is not here, so every name gives white: the tint that leaves
        /// a sprite as it is drawn.
        /// </summary>
        public Color Get(string colorName)
        {
            return new Color(1f, 1f, 1f, 1f);
        }
    }
}
