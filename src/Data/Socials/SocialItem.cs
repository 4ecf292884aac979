/*
 * Social progress entry holding an id, a sub-level and an experience value.
 */
namespace Modules.App.Data.Socials
{
    public class SocialItem
    {
        public int Id;
        public int SubLevel;
        public int Exp;
    }
}
