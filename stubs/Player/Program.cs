// The Unity player stand-in: starts the game-server stand-in, loads the Preloader scene and runs frames,
// reading the player's commands from standard input or from a file given as the argument.
public static class Program
{
    public static int Main(string[] args)
    {
        System.Console.WriteLine("The Preloader scene has no builder yet.");
        return 1;
    }
}
