// Stand-in for UnityEngine's MonoBehaviour: script messages and coroutines (Unity is not available here).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// Start has been sent.
        internal bool started;

        internal override void EngineAwake() => MessageTable.Send(this, "Awake");

        internal override void EngineEnable() => MessageTable.Send(this, "OnEnable");

        internal override void EngineDisable() => MessageTable.Send(this, "OnDisable");

        internal override void EngineDestroy() => MessageTable.Send(this, "OnDestroy");

        /// Sends Start; a Start that returns IEnumerator runs as a coroutine, as in Unity.
        internal void EngineStart()
        {
            object result = MessageTable.Send(this, "Start");
            if (result is IEnumerator routine)
            {
                StartCoroutine(routine);
            }
        }

        /// <summary>
        /// Only the IEnumerator forms exist here. Unity's StartCoroutine(string) and
        /// StopCoroutine(string), which name the method, are absent from this stub.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (isDestroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Engine.AddCoroutine(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.Owner, this))
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return;
            }
            foreach (Coroutine coroutine in Engine.CoroutinesSnapshot())
            {
                if (ReferenceEquals(coroutine.Owner, this) && ReferenceEquals(coroutine.Root, routine))
                {
                    coroutine.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutinesOf(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
