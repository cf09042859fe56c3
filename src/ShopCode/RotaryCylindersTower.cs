/*
 * Drives a three-cylinder selector display from GameManager events. An assembly-machine status
 * report hides each cylinder whose part the machine already has, and the start of the selection
 * process shows all three again. A swipe passes one resource type per cylinder: each cylinder's
 * six icons swap between the grayscale material and none to mark the chosen colour, and the shared
 * block is turned to that colour's Euler angle. All three cylinders write the same block rotation,
 * so the block ends at the legs type's angle when it matches, else the torso's, else the head's,
 * else the angle kept from an earlier swipe.
 */
using CodeBase.CommonCode;
using CodeBase.ResourceCode;
using UnityEngine;
using UnityEngine.UI;

namespace CodeBase.ShopCode
{
    public class RotaryCylindersTower : MonoBehaviour
    {
        /// <summary>
        /// Parent of all three cylinders; RotateCylinder sets its localRotation on every call.
        /// </summary>
        [SerializeField]
        [Header("Body Parts")]
        private Transform cylindersBlock;
        [SerializeField]
        private RotaryCylinder headCylinder;
        [SerializeField]
        private RotaryCylinder torsoCylinder;
        [SerializeField]
        private RotaryCylinder legsCylinder;
        [SerializeField]
        [Header("Cylinder Block Rotation")]
        private float interactionTime;
        /// <summary>
        /// Euler angles in degrees, passed to Quaternion.Euler when the matching colour is chosen.
        /// </summary>
        [SerializeField]
        private Vector3 redAngle;
        [SerializeField]
        private Vector3 blueAngle;
        [SerializeField]
        private Vector3 greenAngle;
        [SerializeField]
        private Material grayScaleMaterial;
        
        /// <summary>
        /// Angle of the last matched colour, kept between calls: an unmatched type reuses it, and
        /// before any match it is zero, which gives the identity rotation.
        /// </summary>
        private Vector3 currentAngle;
        
        private void OnEnable()
        {
            GameManager.AssemblyMachineStatus += AssemblyMachineStatusReaction;
            GameManager.StartSelectionProcessAction += StartProductionReaction;
            GameManager.SwipeAction += SwipeReaction;
        }

        /// <summary>
        /// Removes exactly the handlers OnEnable added, so a disabled tower stops reacting and
        /// re-enabling does not stack duplicate subscriptions.
        /// </summary>
        private void OnDisable()
        {
            GameManager.AssemblyMachineStatus -= AssemblyMachineStatusReaction;
            GameManager.StartSelectionProcessAction -= StartProductionReaction;
            GameManager.SwipeAction -= SwipeReaction;
        }

        /// <summary>
        /// A true flag hides that cylinder's transform; for example (true, false, false) hides only
        /// the head cylinder.
        /// </summary>
        private void AssemblyMachineStatusReaction(bool _haveHead, bool _haveTorso, bool _haveLegs)
        {
            headCylinder.CylinderTransform.gameObject.SetActive(!_haveHead);
            torsoCylinder.CylinderTransform.gameObject.SetActive(!_haveTorso);
            legsCylinder.CylinderTransform.gameObject.SetActive(!_haveLegs);
        }
        
        /// <summary>
        /// The target transform is not used; any start of the selection process just shows every
        /// cylinder again.
        /// </summary>
        private void StartProductionReaction(Transform _target)
        {
            ClearCylinder();
        }
        
        /// <summary>
        /// Example: (BlueMaterial, RedMaterial, GreenMaterial) leaves the block at greenAngle,
        /// while (BlueMaterial, RedMaterial, None) leaves it at redAngle, since None changes
        /// nothing.
        /// </summary>
        private void SwipeReaction(ResourceType _head, ResourceType _torso, ResourceType _legs)
        {
            RotateCylinder(headCylinder, _head);
            RotateCylinder(torsoCylinder, _torso);
            RotateCylinder(legsCylinder, _legs);
        }

        private void ClearCylinder()
        {
            headCylinder.CylinderTransform.gameObject.SetActive(true);
            torsoCylinder.CylinderTransform.gameObject.SetActive(true);
            legsCylinder.CylinderTransform.gameObject.SetActive(true);
        }

        private void RotateCylinder(RotaryCylinder _cylinder, ResourceType _materialType)
        {
            // A numbered part variant counts as its colour: the 13s red, Head14 blue, Head15 green.
            // Any other type leaves the icons unchanged and reuses the previous angle.
            switch (_materialType)
            {
                case ResourceType.RedMaterial:
                case ResourceType.Head13:
                case ResourceType.Torso13:
                case ResourceType.Legs13:
                    // In each case the chosen colour's plain icon gets no material, so Unity's
                    // default UI material applies, and its GS icon gets the grayscale one; the
                    // other two colours get the reverse.
                    _cylinder.ToyRedPartIcon.material = null;
                    _cylinder.ToyRedGSPartIcon.material = grayScaleMaterial;
                    _cylinder.ToyBluePartIcon.material = grayScaleMaterial;
                    _cylinder.ToyBlueGSPartIcon.material = null;
                    _cylinder.ToyGreenPartIcon.material = grayScaleMaterial;
                    _cylinder.ToyGreenGSPartIcon.material = null;

                    currentAngle = redAngle;
                    break;
                
                case ResourceType.BlueMaterial:
                case ResourceType.Head14:
                    _cylinder.ToyRedPartIcon.material = grayScaleMaterial;
                    _cylinder.ToyRedGSPartIcon.material = null;
                    _cylinder.ToyBluePartIcon.material = null;
                    _cylinder.ToyBlueGSPartIcon.material = grayScaleMaterial;
                    _cylinder.ToyGreenPartIcon.material = grayScaleMaterial;
                    _cylinder.ToyGreenGSPartIcon.material = null;

                    currentAngle = blueAngle;
                    break;
                
                case ResourceType.GreenMaterial:
                case ResourceType.Head15:
                    _cylinder.ToyRedPartIcon.material = grayScaleMaterial;
                    _cylinder.ToyRedGSPartIcon.material = null;
                    _cylinder.ToyBluePartIcon.material = grayScaleMaterial;
                    _cylinder.ToyBlueGSPartIcon.material = null;
                    _cylinder.ToyGreenPartIcon.material = null;
                    _cylinder.ToyGreenGSPartIcon.material = grayScaleMaterial;

                    currentAngle = greenAngle;
                    break;
            }
            
            cylindersBlock.localRotation = Quaternion.Euler(currentAngle);
        }
        
        /// <summary>
        /// Serializable so each cylinder's references appear inline in the inspector;
        /// field:SerializeField serializes the backing fields, letting the inspector set what code
        /// can only read.
        /// </summary>
        [System.Serializable]
        private class RotaryCylinder
        {
            [field:SerializeField]
            public Transform CylinderTransform { get; private set; }
            
            [field:SerializeField]
            public Image ToyRedPartIcon { get; private set; }
            [field:SerializeField]
            public Image ToyRedGSPartIcon { get; private set; }
            [field:SerializeField]
            public Image ToyBluePartIcon { get; private set; }
            [field:SerializeField]
            public Image ToyBlueGSPartIcon { get; private set; }
            [field:SerializeField]
            public Image ToyGreenPartIcon { get; private set; }
            [field:SerializeField]
            public Image ToyGreenGSPartIcon { get; private set; }
        }
    }
}
