// Stands in for DOTween's DG.Tweening.TweenCallback delegates (the plug-in is not here).
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);
}
