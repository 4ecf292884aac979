/*
 * One setting entry: name selects the ConstantStatic field, and value holds its unparsed text.
 */
namespace Modules.App.Services.Network.Data
{
    public class ConstantStaticItem
    {
        public int id;
        public string name;
        public string value;
    }
}
