/*
 * A named location and the static level definitions it contains.
 */
namespace Modules.App.Services.Network.Data
{
    public class JourneyStatic
    {
        public int id;
        public string name;
        public LevelItemStatic[] levels;
    }
}
