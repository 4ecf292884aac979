namespace Common.Managers.Bundle
{
    /// <summary>
    /// A bundle the app is configured to load, by name.
    /// </summary>
    public class ConfigAsset
    {
        public string BundleName;
    }
}
