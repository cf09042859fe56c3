using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using UnityEngine;

namespace Codebase.PlayerCode
{
    /// <summary>
    /// One storage of the player: the profile records it by StorageType; in play it reads and fills
    /// the cargo units it was given.
    /// </summary>
    [Serializable]
    public class HeroStorage
    {
        [field: SerializeField] public StorageType StorageType { get; set; }

        private List<StorageUnit> storageUnits;
        private Action<ResourceType> takeResource;

        public HeroStorage() : this(new List<StorageUnit>(), null)
        {
        }

        public HeroStorage(List<StorageUnit> _storageUnits, Action<ResourceType> _takeResource)
        {
            storageUnits = _storageUnits;
            takeResource = _takeResource;
        }

        /// <summary>
        /// Adds one resource of the type through the hero's own add path, which reports the cargo.
        /// </summary>
        public void TakeResources(ResourceType _resourceType)
        {
            takeResource(_resourceType);
        }

        public int ResourceCount(ResourceType _resourceType) =>
            storageUnits.Where(_someUnit => _someUnit.ResourceType == _resourceType).Sum(_someUnit => _someUnit.Count);

        public StorageUnit GetStorageUnit(string _resourceName) =>
            storageUnits.Find(_someUnit => _someUnit.GetResourceType() == _resourceName);
    }
}
