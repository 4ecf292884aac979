// Stands in for DOTween's DG.Tweening.PathType (the plug-in is not here): how a path tween joins its waypoints.
namespace DG.Tweening
{
    public enum PathType
    {
        Linear,
        CatmullRom
    }
}
