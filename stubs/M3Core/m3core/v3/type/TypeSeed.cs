// Stand-in for the match-3 core (m3core): the kind of a seed (board layout); the app only stores it as an int.
namespace m3core.v3.type
{
    public enum TypeSeed
    {
    }
}
