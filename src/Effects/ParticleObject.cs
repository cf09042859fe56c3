/*
 * Plays a particle effect and keeps IsBusy true until the effect has fully run out. The wait is
 * the particles' start lifetime plus the system's duration, for example 1 s + 2 s = 3 s, after
 * which the effect stops and IsBusy turns false.
 */
using UnityEngine;
using System.Collections;

namespace CodeBase.Effects
{
    public class ParticleObject : MonoBehaviour
    {
        [field: SerializeField, Header("First: Alone one time")] public ParticleType GetParticleType { get; private set; }
        [SerializeField, Header("Effect's controllers")] private ParticleSystem particleEffect;

        public bool IsBusy { get; private set; }

        private void Awake() => GetComponent<ParticleSystemRenderer>().sortingOrder = 3;

        public void Play()
        {
            IsBusy = true;
            particleEffect.Play();
            StartCoroutine(WaitToDeadParticle());
        }

        private IEnumerator WaitToDeadParticle()
        {
            yield return new WaitForSeconds(particleEffect.main.startLifetime.constant + particleEffect.main.duration);
            particleEffect.Stop();
            IsBusy = false;
            yield return null;
        }
    }
}
