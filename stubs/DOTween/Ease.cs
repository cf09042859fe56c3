// Stand-in for DOTween's Ease enum (the DOTween package is not available here).
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack
    }
}
