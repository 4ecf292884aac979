using Modules.App.Services.Base;
using UnityEngine;

namespace Modules.App.Services.Resource.Sprites
{
    /// <summary>
    /// Gives the app's sprites by name (the AppSprites names, or a product's tag) from the
    /// Resources folder.
    /// </summary>
    public class SpriteProvider : MonoServiceBase
    {
        private const string SpritesPath = "Sprites/";

        public Sprite Get(string spriteName)
        {
            return Resources.Load<Sprite>(SpritesPath + spriteName);
        }
    }
}
