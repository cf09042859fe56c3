// Stand-in for DOTween's LoopType enum (the DOTween package is not available here).
namespace DG.Tweening
{
    public enum LoopType
    {
        /// <summary>Each loop starts again from the start value.</summary>
        Restart,
        /// <summary>Loops go forward and backward in turn.</summary>
        Yoyo
    }
}
