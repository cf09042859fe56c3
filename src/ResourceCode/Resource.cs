/*
 * Inspector-configured record pairing a resource type with its icon sprite and mover component,
 * which code can read but not set.
 */
using System;
using UnityEngine;

namespace CodeBase.ResourceCode
{
    [System.Serializable]
    public class Resource
    {
        [field: SerializeField, Header("Resource Configure")] public ResourceType GetResourceType { get; private set; }
        [field: SerializeField] public Sprite ResourceIcon { get; private set; }
        [field: SerializeField] public ResourceMover ConcreteResourceMover { get; private set; }
    }
}
