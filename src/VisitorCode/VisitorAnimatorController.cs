/*
 * Drives a visitor's Animator through parameter ids hashed once per instance: a movement speed
 * float, a cargo flag and random idle and walk variant indexes. FootR and FootL place a step
 * marker just ahead of the visitor along its facing and pass that spot to VisitorController.Step,
 * which pops a particle there.
 */
using UnityEngine;

namespace CodeBase.VisitorCode
{
    public class VisitorAnimatorController : MonoBehaviour
    {
        [Header("COMPONENTS")]
        [SerializeField] private VisitorController unitController;
        [SerializeField] private Animator unitAnimator;
        [SerializeField] private Transform leftStep;
        [SerializeField] private Transform rightStep;

        [Header("ANIMATION_INDEXES")]
        [SerializeField] private int idleVariants;
        [SerializeField] private int walkVariants;
        
        /// <summary>
        /// Hashing the parameter names once lets every setter below pass an int id instead of
        /// looking up a string on each call.
        /// </summary>
        private readonly int speedKey = Animator.StringToHash(AnimationKeys.SPEED);
        private readonly int rndIdleKey = Animator.StringToHash(AnimationKeys.idleVariant);
        private readonly int rndWalkKey = Animator.StringToHash(AnimationKeys.walkVariant);

        private readonly int hasCargoKey = Animator.StringToHash(AnimationKeys.hasCargo);

        public void SetSpeed(float _speed)
        {
            unitAnimator.SetFloat(speedKey, _speed);
        }

        public void StopMove()
        {
            unitAnimator.SetFloat(speedKey, -1f);
        }

        public void ImmediatelyStopMove()
        {
            unitAnimator.SetFloat(speedKey, -100);
        }

        public void SetCargoMode(bool _hasCargo)
        {
            unitAnimator.SetBool(hasCargoKey, _hasCargo);
        }
        
        public void SetIdleVariant()
        {
            // The integer overload of Random.Range excludes its upper bound, so with idleVariants
            // set to 3 this picks 0, 1 or 2.
            unitAnimator.SetInteger(rndIdleKey, Random.Range(0, idleVariants));
        }
        
        public void SetWalkVariant()
        {
            unitAnimator.SetInteger(rndWalkKey, Random.Range(0, walkVariants));
        }

        public void FootR()
        {
            rightStep.gameObject.SetActive(true);
            rightStep.rotation = unitController.transform.rotation;
            // The visitor's rotation turns the local offset (0, 0, 0.36) into a point 0.36 units
            // in front of the visitor, so the marker lands ahead of the body and not at its
            // centre.
            rightStep.position = unitController.transform.position + rightStep.rotation * new Vector3(0f, 0f, 0.36f);
            unitController.Step(rightStep.position);
        }

        public void FootL()
        {
            leftStep.gameObject.SetActive(true);
            leftStep.rotation = unitController.transform.rotation;
            leftStep.position = unitController.transform.position + leftStep.rotation * new Vector3(0f, 0f, 0.36f);
            unitController.Step(leftStep.position);
        }
    }
}
