// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists (Unity is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// Runtime listeners are not serialized, so a copied event starts without them, as in Unity.
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> listeners;

        internal List<Delegate> Listeners => listeners ?? (listeners = new List<Delegate>());

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        protected void AddDelegate(Delegate call)
        {
            if (call != null)
            {
                Listeners.Add(call);
            }
        }

        protected void RemoveDelegate(Delegate call)
        {
            int index = Listeners.FindIndex(d => d.Equals(call));
            if (index >= 0)
            {
                Listeners.RemoveAt(index);
            }
        }

        /// Listeners at the moment of the call; one that throws is logged and the rest still run.
        protected void InvokeEach<T>(Action<T> invoke) where T : Delegate
        {
            foreach (Delegate listener in Listeners.ToArray())
            {
                try
                {
                    invoke((T)listener);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);

        public void RemoveListener(UnityAction call) => RemoveDelegate(call);

        public void Invoke() => InvokeEach<UnityAction>(call => call());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);

        public void Invoke(T0 arg0) => InvokeEach<UnityAction<T0>>(call => call(arg0));
    }
}
