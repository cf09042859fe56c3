using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase.PlayerCode;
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
        private Action<ResourceType> prepareUnit;

        public HeroStorage() : this(new List<StorageUnit>(), null, null)
        {
        }

        public HeroStorage(List<StorageUnit> _storageUnits, Action<ResourceType> _takeResource, Action<ResourceType> _prepareUnit)
        {
            storageUnits = _storageUnits;
            takeResource = _takeResource;
            prepareUnit = _prepareUnit;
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

        /// <summary>
        /// The cargo unit the resource goes to; the hero makes one first if he has none for it.
        /// </summary>
        public StorageUnit GetStorageUnit(string _resourceName)
        {
            Predicate<StorageUnit> match = _someUnit => _someUnit.Type == ItemType.resource && _someUnit.GetResourceType() == _resourceName;
            if (!storageUnits.Exists(match)) prepareUnit?.Invoke((ResourceType)Enum.Parse(typeof(ResourceType), _resourceName));
            return storageUnits.Find(match);
        }
    }
}
