// Stand-in for UnityEngine's AsyncOperation, the handle of a scene load or unload (Unity is not available here).
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }

        public bool isDone { get; private set; }

        internal void Finish()
        {
            progress = 1f;
            isDone = true;
        }
    }
}
