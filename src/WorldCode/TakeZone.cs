using System;
using System.Collections;
using CodeBase.PlayerCode;
using UnityEngine;

namespace CodeBase.WorldCode
{
    /// <summary>
    /// A trigger zone by a shop item: while the player stands in it, it counts once every count
    /// delay and reports each count.
    /// </summary>
    public class TakeZone : MonoBehaviour
    {
        [SerializeField, Header("Counter")] private float countDelay;

        public bool IsUnlocked { get; set; }

        public Action CounterEvent;

        private Coroutine counterCoroutine;

        private void OnTriggerEnter(Collider _other)
        {
            if (_other.GetComponent<HeroController>() == null) return;
            if (counterCoroutine != null) StopCoroutine(counterCoroutine);
            counterCoroutine = StartCoroutine(Count());
        }

        private void OnTriggerExit(Collider _other)
        {
            if (_other.GetComponent<HeroController>() == null || counterCoroutine == null) return;
            StopCoroutine(counterCoroutine);
            counterCoroutine = null;
        }

        private IEnumerator Count()
        {
            while (true)
            {
                yield return new WaitForSeconds(countDelay);
                CounterEvent?.Invoke();
            }
        }
    }
}
