using System.Collections.Generic;
using UnityEngine;

namespace CodeBase.Effects
{
    /// <summary>
    /// Keeps the particles made so far and plays a free one of the asked type, making a new copy
    /// of its prefab only when all of that type are busy.
    /// </summary>
    public class ParticlePool : MonoBehaviour
    {
        [Header("Prefabs")]
        [SerializeField] private List<ParticleObject> particlePrefabs;

        private readonly List<ParticleObject> particles = new List<ParticleObject>();

        public void PopParticle(Vector3 _position, ParticleType _particleType = ParticleType.Step)
        {
            var particle = particles.Find(_particle => _particle.GetParticleType == _particleType && !_particle.IsBusy);
            if (particle == null)
            {
                particle = Instantiate(particlePrefabs.Find(_prefab => _prefab.GetParticleType == _particleType), transform);
                particles.Add(particle);
            }

            particle.transform.position = _position;
            particle.Play();
        }
    }
}
