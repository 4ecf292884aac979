// Stands in for DOTween's DG.Tweening.PathMode (the plug-in is not here): how a path tween orients its target.
// Nothing is rendered here, so every mode only moves the target.
namespace DG.Tweening
{
    public enum PathMode
    {
        Ignore,
        Full3D
    }
}
