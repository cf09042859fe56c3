// Stand-in for DOTween's TweenCallback delegate (the DOTween package is not available here).
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
