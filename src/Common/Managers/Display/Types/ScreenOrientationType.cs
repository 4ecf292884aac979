/*
 * These are the two orientations that ScreenManager tells apart by comparing the screen's width
 * with its height.
 */
namespace Common.Managers.Display.Types
{
    public enum ScreenOrientationType
    {
        Portrait,
        Landscape
    }
}
