using System;
using UnityEngine;

namespace CodeBase.PlayerCode
{
    /// <summary>
    /// One hero's movement figures; HeroController takes them over when the level is prepared.
    /// </summary>
    [Serializable]
    public class PlayerParameters
    {
        [field: SerializeField, Header("Movement")]
        public float MovingSpeed { get; set; }
        [field: SerializeField]
        public float RotationSpeed { get; set; }
        /// <summary>
        /// Animation speed multiplier used while the Gear technology is unlocked.
        /// </summary>
        [field: SerializeField]
        public float GearAnimationCorrector { get; set; }
    }
}
