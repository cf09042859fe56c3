/*
 * Shows what a storage slot holds: one body object per configured resource type, plus a toy built
 * from head, torso and legs parts. UnitShow switches the matching body on and, for toys,
 * ConfigureToy picks parts by object name and sets the toy body to a height chosen from which
 * parts are present.
 */
using System.Collections.Generic;
using CodeBase.ResourceCode;
using UnityEngine;

namespace CodeBase.ShopCode
{
    [System.Serializable]
    public class StorageUnitVariant : MonoBehaviour
    {
        [Header("Body Variants")]
        [SerializeField] private List<UnitBody> bodies;
        
        [Header("Components")]
        [SerializeField] private List<Transform> heads;
        [SerializeField] private List<Transform> torsos;
        [SerializeField] private List<Transform> legs;
        
        /// <summary>
        /// Local Y heights for the toy body, picked in ConfigureToy by which parts are present.
        /// </summary>
        [SerializeField] private float zeroPosition;
        [SerializeField] private float headOnlyPosition;
        [SerializeField] private float legsOnlyPosition;
        [SerializeField] private float headTorsoPosition;
        [SerializeField] private float torsoLegsPosition;

        [SerializeField] private Transform toyBody;
        [SerializeField] private ToyVariant toyVariant;

        private Vector3 tmpPosition;
        private enum ToyVariant
        {
            None,
            InHand,
            OnShelf,
            InStorage
        }

        public void UnitShow(ResourceType _bodyType, ResourceType _head = ResourceType.None, 
            ResourceType _body = ResourceType.None, ResourceType _legs = ResourceType.None)
        {
            // Activates only entries whose type equals the requested one, so None hides every
            // entry not itself typed None.
            bodies.ForEach(_someBody => _someBody.ItemObject.SetActive(_someBody.GetResourceType == _bodyType));
            toyBody.gameObject.SetActive(_bodyType == ResourceType.Toy);
            // Parts are only reconfigured for toys; otherwise they keep their last state under the
            // hidden toy body.
            if (_bodyType == ResourceType.Toy) ConfigureToy(_head, _body, _legs);
        }

        private void SetToyPosition(float _position)
        {
            // localPosition returns a copy, so the changed Y has to be written back as a whole
            // vector.
            tmpPosition = toyBody.localPosition;
            tmpPosition.y = _position;
            toyBody.localPosition = tmpPosition;
        }

        private void ConfigureToy(ResourceType _head, ResourceType _body, ResourceType _legs)
        {
            // Each part object is named after its resource type; only the held ones are shown.
            heads.ForEach(_part => _part.gameObject.SetActive(_part.name == _head.ToString()));
            torsos.ForEach(_part => _part.gameObject.SetActive(_part.name == _body.ToString()));
            legs.ForEach(_part => _part.gameObject.SetActive(_part.name == _legs.ToString()));

            bool haveHead = _head != ResourceType.None;
            bool haveTorso = _body != ResourceType.None;
            bool haveLegs = _legs != ResourceType.None;

            // Example: head and legs without a torso, all three parts, or a torso alone match no
            // case and fall to zeroPosition.
            if (haveHead && !haveTorso && !haveLegs) SetToyPosition(headOnlyPosition);
            else if (haveLegs && !haveHead && !haveTorso) SetToyPosition(legsOnlyPosition);
            else if (haveHead && haveTorso && !haveLegs) SetToyPosition(headTorsoPosition);
            else if (haveTorso && haveLegs && !haveHead) SetToyPosition(torsoLegsPosition);
            else SetToyPosition(zeroPosition);
        }

        [System.Serializable]
        private class UnitBody
        {
            [field: SerializeField] public ResourceType GetResourceType { get; private set; }
            [field: SerializeField] public GameObject ItemObject { get; private set; }
        }
    }
}
