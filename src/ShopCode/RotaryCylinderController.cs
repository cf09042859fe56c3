/*
 * Turns a cylinder to one of three set angles for the red, blue and green materials. It tweens the
 * turn with DOTween over interactionTime, or snaps at once when that time is zero.
 */
using CodeBase.ResourceCode;
using DG.Tweening;
using UnityEngine;

namespace CodeBase.ShopCode
{
    public class RotaryCylinderController : MonoBehaviour
    {
        #region Fields

        [Header("Parameters")] 
        [SerializeField] 
        private Transform cylinder;

        [Header("Colors")] [SerializeField] 
        private float interactionTime;
        
        [SerializeField] 
        private Vector3 redAngle;

        [SerializeField] 
        private Vector3 blueAngle;

        [SerializeField] 
        private Vector3 greenAngle;

        #endregion

        public void SetCylinder(ResourceType _resourceType)
        {
            // Any other resource type matches no case and leaves the cylinder where it is.
            switch (_resourceType)
            {
                case ResourceType.RedMaterial:
                {
                    RotateCylinder(redAngle);
                    break;
                }
                
                case ResourceType.BlueMaterial:
                {
                    RotateCylinder(blueAngle);
                    break;
                }
                
                case ResourceType.GreenMaterial:
                {
                    RotateCylinder(greenAngle);
                    break;
                }
            }
        }

        private void RotateCylinder(Vector3 _angle)
        {
            // Each call starts a new tween toward the given local angle; zero time sets the local
            // angles directly instead.
            if (interactionTime != 0)
                cylinder.DOLocalRotate(_angle, interactionTime);
            else
                cylinder.localEulerAngles = _angle;
        }
    }
}
