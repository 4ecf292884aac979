namespace Common.Managers.Bundle
{
    /// <summary>
    /// Unity type of an asset listed in a bundle.
    /// </summary>
    public enum AssetType
    {
        TextAsset,
        Texture2D,
        AudioClip,
        GameObject,
        Material
    }
}
