namespace Modules.App.Data.Tutorial
{
    /// <summary>
    /// Category of a tutorial, from the static data's tutorial type.
    /// </summary>
    public enum TutorialCategoryType
    {
        None,
        Soft,
        Hard
    }
}
