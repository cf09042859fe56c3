/*
 * Moves the Cinemachine cameras between the hero and other targets. Requests come in through two
 * public actions. Each one stops the running Follow coroutine and starts a new one with priority
 * 10 for the hero or 100 for other targets. Follow points the matching virtual camera at the
 * target and waits for the brain's blend to end. It then sets the production camera's target and
 * the main camera's culling mask. A tutorial target stays in view for showTargetTime seconds, then
 * the camera goes back to the hero saved in GetLockTarget.
 */
using System;
using Cinemachine;
using System.Collections;
using UnityEngine;

namespace CodeBase.CommonCode
{
    public class CameraController : MonoBehaviour
    {
        [field: SerializeField, Header("Main Camera")] public Camera GetMainCamera { get; private set; }
        [field: SerializeField] public Transform GetLockTarget { get; private set; }
        [SerializeField, Header("Cinemachine Stuff")] private CinemachineVirtualCamera playerCamera;
        [SerializeField] private CinemachineVirtualCamera otherUnitCamera;
        [SerializeField, Header("Production Stuff")] private CinemachineVirtualCamera productionTableCamera;
        
        /// <summary>
        /// Seconds a tutorial target stays in view before the camera returns to the hero.
        /// </summary>
        [SerializeField, Header("Tutorial Stuff")] private float showTargetTime;
        [SerializeField] private LayerMask normalMask;
        [SerializeField] private LayerMask productionMask;


        // actions
        public Action<Transform> SetHeroFollowAction;
        public Action<Transform> SetOtherFollowAction;

        /// <summary>
        /// The one running Follow coroutine, kept so that a new follow request can stop it first.
        /// </summary>
        private Coroutine followCoroutine;
        /// <summary>
        /// Priority given to the virtual camera in the next Follow. Cinemachine shows the live
        /// camera with the highest priority, so 100 outranks the hero's 10.
        /// </summary>
        private int currentPriority;

        private void OnEnable()
        {
            SetHeroFollowAction += SetFollowReaction;
            SetOtherFollowAction += SetOtherFollowReaction;
            GameManager.ShowTutorialTarget += ShowTutorialTarget;
            GameManager.StartSelectionProcessAction += StartProductionReaction;
        }

        private void OnDisable()
        {
            SetHeroFollowAction -= SetFollowReaction;
            SetOtherFollowAction -= SetOtherFollowReaction;
            GameManager.ShowTutorialTarget -= ShowTutorialTarget;
            GameManager.StartSelectionProcessAction -= StartProductionReaction;
        }

        private void SetFollowReaction(Transform _transform)
        {
            if(followCoroutine != null) StopCoroutine(followCoroutine);
            currentPriority = 10;
            followCoroutine = StartCoroutine(Follow(_transform));
        }

        private void SetOtherFollowReaction(Transform _transform)
        {
            if(followCoroutine != null) StopCoroutine(followCoroutine);
            currentPriority = 100;
            followCoroutine = StartCoroutine(Follow(_transform));
        }

        private void StartProductionReaction(Transform _followTarget) =>
            productionTableCamera.Follow = _followTarget;

        private void ShowTutorialTarget(Transform _transform)
        {
            // Read before switching, because Follow overwrites GetLockTarget with the tutorial
            // target.
            var heroTarget = GetLockTarget;
            SetOtherFollowAction?.Invoke(_transform);
            // Not stored in followCoroutine, so a later follow request does not cancel the return
            // to the hero.
            StartCoroutine(ReturnToHero());

            IEnumerator ReturnToHero()
            {
                yield return new WaitForSeconds(showTargetTime);
                SetHeroFollowAction?.Invoke(heroTarget);
            }
        }

        /// <summary>
        /// Shows the resource, or the tower when it has none, then returns to the hero.
        /// </summary>
        public void ChangeTargetOnResource(Transform _tower, GameObject _resource)
        {
            ShowTutorialTarget(_resource != null ? _resource.transform : _tower);
        }
        
        private IEnumerator Follow(Transform _target)
        {
            bool normalCam = false;
            bool otherCam = false;
            
            // Only the other-unit camera's own transform goes to that camera. Any other target,
            // even one sent through SetOtherFollowAction, moves the player camera.
            if (_target != otherUnitCamera.transform)
            {
                playerCamera.Follow = _target;
                playerCamera.m_Priority = currentPriority;
                GetLockTarget = _target;
                normalCam = true;
            }
            else
            {
                otherUnitCamera.Follow = _target;
                otherUnitCamera.m_Priority = currentPriority;
                GetLockTarget = _target;
                otherCam = true;
            }

            var cameraBrain = GetComponentInChildren<CinemachineBrain>();

            // Waiting lets the blend between cameras finish before the production camera and
            // culling mask change.
            if(cameraBrain.IsBlending)
                yield return new WaitUntil(() => !cameraBrain.IsBlending);

            // When the player camera was moved, the production camera follows the same target;
            // otherwise it follows the player camera.
            if(normalCam) productionTableCamera.Follow = _target;
            if(!normalCam) productionTableCamera.Follow = playerCamera.transform;

            if(normalCam) GetMainCamera.cullingMask = normalMask;
            if(otherCam) GetMainCamera.cullingMask = productionMask;
            
            yield return null;
        }
    }
}
