// Stand-in for the match-3 core (m3core): the kinds of in-level tutorial step.
namespace m3core.v3.type
{
    public enum TypeTutorial
    {
        NO_TYPE,
        MATCH_SET,
        HINT,
        POWER_UP_BUY,
        POWER_UP_ENABLE,
        POWER_UP_SET,
        POWER_UP_ACTION,
        BACKLIGHT
    }
}
