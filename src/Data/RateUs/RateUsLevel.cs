/*
 * Holds a single level number for the rate-us feature.
 */
namespace Modules.App.Data.RateUs
{
    public class RateUsLevel
    {
        public int Number;
    }
}
