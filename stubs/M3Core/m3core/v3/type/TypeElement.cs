// Stand-in for the match-3 core (m3core): the kinds of board element a goal can ask for.
namespace m3core.v3.type
{
    public enum TypeElement
    {
        JEWEL,
        GRAB
    }
}
