using System;
using System.Collections;
using System.Collections.Generic;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using UnityEngine;

namespace CodeBase.PlayerCode
{
    public class CargoTowerController : MonoBehaviour
    {
        [SerializeField, Header("Settings")] private Animator towerAnimator;
        [SerializeField] private Transform cargoTarget;
        [SerializeField] private float catchTime;
        [SerializeField] private float unitHeight;
        [SerializeField, Header("Cases")] private List<StorageUnit> unitTemplates;

        /// <summary>
        /// Raised when something touches the tower while it holds no cargo.
        /// </summary>
        public static Action emptyTowerIsTouched;
        public Action<StorageUnit> UnitPreparedAction;

        /// <summary>
        /// Hashing the parameter name once avoids a string lookup on every Animator call.
        /// </summary>
        private readonly int speedKey = Animator.StringToHash("Speed");
        private readonly int catchKey = Animator.StringToHash("Catch");

        private readonly List<StorageUnit> towerUnits = new List<StorageUnit>();

        public void Init()
        {
            // Drops a catch in progress and brings the tower back to its normal pace.
            StopAllCoroutines();
            SetSpeed(1);
        }

        public Transform ReturnTarget() => cargoTarget;

        public void MoveCargo(Vector3 _position, Vector3 _direction)
        {
            transform.position = _position;
            if (_direction != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(_direction);
            }
        }

        public void SetSpeed(float _speed)
        {
            towerAnimator.SetFloat(speedKey, _speed);
        }

        /// <summary>
        /// The tower opens for the resource and, catchTime later, reports it caught.
        /// </summary>
        public void ActivateTower(ResourceType _resourceType, Action<ResourceType> _onCatch)
        {
            gameObject.SetActive(true);
            towerAnimator.SetTrigger(catchKey);
            StartCoroutine(CatchCoroutine());

            IEnumerator CatchCoroutine()
            {
                yield return new WaitForSeconds(catchTime);
                _onCatch?.Invoke(_resourceType);
            }
        }

        public void PrepareSelectors(ItemType _case)
        {
            PrepareCase(_case);
        }

        /// <summary>
        /// Makes sure the tower holds each listed case and a unit for the resource.
        /// </summary>
        public void PrepareSelectors(ItemType _head, ItemType _torso, ItemType _legs, ItemType _cargo, ResourceType _resourceType)
        {
            PrepareCase(_head);
            PrepareCase(_torso);
            PrepareCase(_legs);
            PrepareCase(_cargo);
            if (towerUnits.Find(_unit => _unit.Type == ItemType.resource && _unit.ResourceType == _resourceType) == null)
            {
                AddUnit(ItemType.resource).CargoType = _resourceType;
            }
        }

        /// <summary>
        /// The selected toy's parts go to the head, torso and legs cases.
        /// </summary>
        public void PrepareSelectors(ResourceType _head, ResourceType _torso, ResourceType _legs)
        {
            PrepareCase(ItemType.head).CargoType = _head;
            PrepareCase(ItemType.torso).CargoType = _torso;
            PrepareCase(ItemType.legs).CargoType = _legs;
        }

        public void RemoveFromList(StorageUnit _unit)
        {
            towerUnits.Remove(_unit);
        }

        private StorageUnit PrepareCase(ItemType _case)
        {
            StorageUnit unit = towerUnits.Find(_unit => _unit.Type == _case);
            return unit != null ? unit : AddUnit(_case);
        }

        private StorageUnit AddUnit(ItemType _itemType)
        {
            // Units stack up the tower one unitHeight apart, in the order they were added.
            StorageUnit unit = Instantiate(unitTemplates.Find(_template => _template.Type == _itemType), transform);
            unit.Init(new Vector3(0, towerUnits.Count * unitHeight, 0), false);
            towerUnits.Add(unit);
            UnitPreparedAction?.Invoke(unit);
            return unit;
        }

        private void OnTriggerEnter(Collider _other)
        {
            if (towerUnits.Count == 0) emptyTowerIsTouched?.Invoke();
        }
    }
}
