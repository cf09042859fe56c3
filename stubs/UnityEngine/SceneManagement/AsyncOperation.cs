// Stand-in for UnityEngine's AsyncOperation, the handle of a scene load or unload (Unity is not available here).
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> completedHandlers;

        public float progress { get; internal set; }

        public bool isDone { get; private set; }

        public bool allowSceneActivation { get; set; } = true;

        /// Raised when the operation finishes; a handler added after that runs at once, as in Unity.
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value?.Invoke(this);
                    return;
                }
                completedHandlers += value;
            }
            remove => completedHandlers -= value;
        }

        internal void Finish()
        {
            progress = 1f;
            isDone = true;
            Action<AsyncOperation> handlers = completedHandlers;
            completedHandlers = null;
            handlers?.Invoke(this);
        }
    }
}
