/*
 * Serializable record of one resource type and its count, editable in the Unity inspector, plus an
 * Actor game object reference that Unity does not serialize.
 */
using System;
using UnityEngine;
using CodeBase.ResourceCode;

namespace CodeBase.PlayerCode
{
    [Serializable]
    public class ResourceUnit
    {
        [field: SerializeField] public ResourceType GetResourceType { get; private set; }
        [field: SerializeField] public int ResourceCount { get; set; }
        public GameObject Actor { get; set; }

        public ResourceUnit(ResourceType _type, int _amount)
        {
            GetResourceType = _type;
            ResourceCount = _amount;
        }
    }
}
