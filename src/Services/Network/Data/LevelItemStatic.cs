/*
 * Static level definition holding location_id, condition_level_id and an attached tutorial
 * definition.
 */
namespace Modules.App.Services.Network.Data
{
    public class LevelItemStatic
    {
        public int id;
        public int location_id;
        public int condition_level_id;
        public TutorialItemStatic tutorial;
    }
}
