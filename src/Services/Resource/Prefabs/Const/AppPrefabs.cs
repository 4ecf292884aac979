namespace Modules.App.Services.Resource.Prefabs.Const
{
    /// <summary>
    /// Prefab names passed to PrefabProvider.Get.
    /// </summary>
    public class AppPrefabs
    {
        public static readonly string InGameFireworks = "in_game_fireworks";
    }
}
