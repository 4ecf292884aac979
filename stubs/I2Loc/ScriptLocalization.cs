// Stands in for I2 Localization's I2.Loc.ScriptLocalization (the plug-in and the game's language sheet are not here):
// with no translations to look in, a term is given back as it is.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get(string Term)
        {
            return Term;
        }
    }
}
