// Stand-in for the match-3 core (m3core): the power-ups (boosters) the core knows.
namespace m3core.v3.type
{
    public enum TypePower
    {
        NO_POWER,
        POWER_UP_SHUFFLE,
        POWER_UP_LINE,
        POWER_UP_SWAP,
        POWER_UP_REMOVE_ONE,
        POWER_UP_AREA_3
    }
}
