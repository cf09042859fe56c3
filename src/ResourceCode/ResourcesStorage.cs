/*
 * Asset listing the Resource configs, looked up by type with List.Find: the first matching entry
 * wins, and a missing type gives null, which GetResourceSprite then dereferences.
 */
using System.Collections.Generic;
using CodeBase.ResourceCode;
using UnityEngine;

namespace CodeBase.ResourceCode
{
    [CreateAssetMenu(fileName = "ResourcesStorage", menuName = "Storage/ResourcesStorage", order = 0)]
    public class ResourcesStorage : ScriptableObject
    {
        [SerializeField, Header("Storage info")]
        private List<Resource> resources;
        
        public List<Resource> ResourcesList => resources;

        public Resource GetConcreteResource(ResourceType _resourceType)
        {
            return resources.Find(_someRes => _someRes.GetResourceType == _resourceType);
        }
        
        public Sprite GetResourceSprite(ResourceType _resourceType)
        {
            return GetConcreteResource(_resourceType).ResourceIcon;
        }
    }
}
