/*
 * Drives the hero's Animator through parameter keys hashed once per instance. The Moving and Cargo
 * flags pick the walk state: SetMovingAnimation sets Moving without Cargo and passes a Direction
 * value, and SetCargoWalkAnimation sets both flags. Speed, Corrector and Shot are each set or
 * cleared by their own method, and ShotPosition is a serialized auto-property that other code can
 * only read.
 */
using UnityEngine;

namespace CodeBase.PlayerCode
{
    public class HeroAnimationController : MonoBehaviour
    {
        [SerializeField, Header("Settings")] private Animator heroAnimator;
        [field: SerializeField] public Transform ShotPosition { get; private set; }

        private readonly int movingKey = Animator.StringToHash("Moving");
        private readonly int directionKey = Animator.StringToHash("Direction");
        private readonly int cargoKey = Animator.StringToHash("Cargo");
        private readonly int speedKey = Animator.StringToHash("Speed");
        private readonly int correctorKey = Animator.StringToHash("Corrector");
        private readonly int shotKey = Animator.StringToHash("Shot");

        public void SetMovingAnimation(float _direction)
        {
            heroAnimator.SetBool(movingKey, true);
            heroAnimator.SetBool(cargoKey, false);
            heroAnimator.SetFloat(directionKey, _direction);
        }

        public void SetWalkAnimation()
        {
            // Clears only Moving and leaves Cargo as the last call set it, so the Cargo value is
            // still there when the hero moves again.
            heroAnimator.SetBool(movingKey, false);
        }

        public void SetCargoWalkAnimation()
        {
            heroAnimator.SetBool(movingKey, true);
            heroAnimator.SetBool(cargoKey, true);
        }

        public void SetAnimationSpeeds(float _multiplier)
        {
            heroAnimator.SetFloat(speedKey, _multiplier);
        }

        public void StopCorrector()
        {
            heroAnimator.SetBool(correctorKey, false);
        }

        public void StopShootAnimation()
        {
            heroAnimator.SetBool(shotKey, false);
        }
    }
}
