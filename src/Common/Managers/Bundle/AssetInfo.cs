namespace Common.Managers.Bundle
{
    /// <summary>
    /// One entry of a bundle's "Elements" list: the asset's name and Unity type.
    /// </summary>
    public class AssetInfo
    {
        public string Name;
        public AssetType Type;
    }
}
