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

        public HeroStorage() : this(new List<StorageUnit>())
        {
        }

        public HeroStorage(List<StorageUnit> _storageUnits)
        {
            storageUnits = _storageUnits;
        }

        /// <summary>
        /// Adds one resource of the type to its cargo unit; throws when there is no such unit.
        /// </summary>
        public void TakeResources(ResourceType _resourceType)
        {
            GetStorageUnit(_resourceType.ToString()).AddCount(1);
        }

        public int ResourceCount(ResourceType _resourceType) =>
            storageUnits.Where(_someUnit => _someUnit.ResourceType == _resourceType).Sum(_someUnit => _someUnit.Count);

        public StorageUnit GetStorageUnit(string _resourceName) =>
            storageUnits.Find(_someUnit => _someUnit.GetResourceType() == _resourceName);
    }
}
