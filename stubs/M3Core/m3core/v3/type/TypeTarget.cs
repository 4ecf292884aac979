// Stand-in for the match-3 core (m3core): the kinds of level goal.
namespace m3core.v3.type
{
    public enum TypeTarget
    {
        CLEAR_FLOOR,
        RECIPE,
        RECIPE_SPECIAL,
        HIGHT_SCORE
    }
}
