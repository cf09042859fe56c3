/*
 * Holds a player's saved state: tutorial flags, level counters, owned resources, technologies,
 * shop items, storages, settings and hero parameters, all serialized by Unity through Serializable
 * and SerializeField. Resources, technologies, storages and shop items each live in a list keyed
 * by an enum type. Entries are found with a linear List.Find and added only when no entry of that
 * type exists yet. Resource changes and technology upgrades are announced through static Action
 * fields, so a listener that subscribes once hears changes from every Player instance.
 */
using System;
using System.Collections.Generic;
using Codebase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using UnityEngine;

namespace CodeBase.PlayerCode
{
    [Serializable]
    public class Player
    {
        /// <summary>
        /// The field: target puts SerializeField on the compiler-made backing field, which lets
        /// Unity save auto-properties.
        /// </summary>
        [field: SerializeField, Header("Tutorial data")]
        public bool IsTutorialCompleted { get; set; }
        [field: SerializeField]
        public bool MoveTutorialCompleted { get; set; }
        [field: SerializeField]
        public bool SwipeTutorialCompleted { get; set; }
        [field: SerializeField]
        public bool UpgradeTutorialCompleted { get; set; }
        [field: SerializeField]
        public int TutorialStep { get; set; }
        /// <summary>
        /// The private setter means that in this class only CompleteDungeon changes this value, one
        /// step at a time.
        /// </summary>
        [field: SerializeField]
        public int CurrentLevel { get; private set; }
        /// <summary>
        /// In this class only StartNewLevel changes this, so it counts levels started rather than
        /// levels finished.
        /// </summary>
        [field: SerializeField]
        public int PlayerAllMission { get; private set; }
        [SerializeField, Header("Game data")]
        private List<ResourceUnit> playerResources = new List<ResourceUnit>();
        [SerializeField] private List<Technology> playerTechnologies = new List<Technology>();
        [SerializeField]
        private List<HeroShopItem> playerShopItems = new List<HeroShopItem>();
        [SerializeField]
        private List<HeroStorage> playerStorages = new List<HeroStorage>();
        [field: SerializeField, Header("Game settings")]
        public bool IsMusicOn { get; set; }
        [field: SerializeField]
        public bool IsSoundOn { get; set; }
        [field: SerializeField]
        public bool IsVibrationOn { get; set; }
        [field: SerializeField, Header("Hero")]
        public bool IsActive { get; set; }
        [field: SerializeField]
        public PlayerParameters Parameters { get; set; }

        /// <summary>
        /// A static instance built once by the static initializer, shared by every caller that
        /// reads it.
        /// </summary>
        public static Player Minigun { get; } = new Player();

        //Events
        public static Action<ResourceType, int, bool> ChangeResCountAction;
        public static Action<TechnologyType> ChangeTechAction;
        public static Action<ResourceType, ResourceType> EventHead;
        public static Action<ResourceType, ResourceType> EventTorso;
        public static Action<ResourceType, ResourceType> EventLegs;


        public void StartNewLevel()
        {
            ++PlayerAllMission;
        }
        public void CompleteDungeon ()
        {
            ++CurrentLevel;
        }

        #region ResourceWorkshop

        /// <summary>
        /// A missing resource type gets a fresh entry at 0 before the add, so later lookups find
        /// it. Holding 4 and adding 3 stores 7 and reports 7.
        /// </summary>
        public void AddResource(ResourceType _resType , int _count)
        {
            ResourceUnit resourceUnit = FindResource(_resType);
            if (resourceUnit == null)
            {
                resourceUnit = new ResourceUnit(_resType, 0);
                playerResources.Add(resourceUnit);
            }
            resourceUnit.ResourceCount += _count;
            ChangeResCountAction?.Invoke(_resType, resourceUnit.ResourceCount, true);
        }

        public int GetResourceInfo(ResourceType _resourceType)
        {
           return HaveResources(_resourceType);
        }

        /// <summary>
        /// Spends _count of the resource and returns the amount spent: nothing is spent when less
        /// than _count is held.
        /// </summary>
        public int GetResource(ResourceType _resType , int _count)
        {
            ResourceUnit resourceUnit = FindResource(_resType);
            // If the amount held is short, nothing changes and no event fires. Holding 5, asking 8
            // returns 0 and leaves 5; asking 3 leaves 2 and returns 3.
            if (resourceUnit == null || resourceUnit.ResourceCount < _count)
                return 0;
            resourceUnit.ResourceCount -= _count;
            ChangeResCountAction?.Invoke(_resType, resourceUnit.ResourceCount, false);
            return _count;
        }

        /// <summary>
        /// This overload spends the unit's whole count but returns nothing, so callers cannot tell
        /// whether the spend happened. Check HaveResources(ResourceUnit) first.
        /// </summary>
        public void GetResource(ResourceUnit _resourceUnit)
        {
            GetResource(_resourceUnit.GetResourceType, _resourceUnit.ResourceCount);
        }

        /// <summary>
        /// An unknown type reads as 0 rather than null, so callers need no null check.
        /// </summary>
        public int HaveResources(ResourceType _resType)
        {
            ResourceUnit resourceUnit = FindResource(_resType);
            return resourceUnit == null ? 0 : resourceUnit.ResourceCount;
        }

        public bool HaveResources(ResourceUnit _resourceUnit)
        {
            // This is true when the amount held is at least the unit's count. A unit asking for 0
            // always passes.
            return HaveResources(_resourceUnit.GetResourceType) >= _resourceUnit.ResourceCount;
        }

        private ResourceUnit FindResource(ResourceType _resType)
        {
            // Find returns the first match or null. AddResource adds only when no match exists, so
            // there is one entry per type unless saved data holds duplicates.
            return playerResources.Find(_unit => _unit.GetResourceType == _resType);
        }

        #endregion
        
        #region TechnologyWorkshop
        public Technology GetPlayerTechnology(TechnologyType _technologyType)
        {
            return playerTechnologies.Find(_technology => _technology.GetTechnologyType == _technologyType);
        }

        public int GetTechnologyLevel (TechnologyType _technologyType)
        {
            Technology technology = GetPlayerTechnology(_technologyType);
            return technology == null ? 0 : technology.TechnologyLevel;
        }

        public void AddTechnology(TechnologyType _technologyType)
        {
            // Adding an already-owned type does nothing, which keeps its current level.
            if (GetPlayerTechnology(_technologyType) == null)
                playerTechnologies.Add(new Technology { GetTechnologyType = _technologyType });
        }

        /// <summary>
        /// A technology the player has no record of is added at level 0 and upgraded to 1.
        /// </summary>
        public void AddUpgradeTechnology (TechnologyType _technologyType)
        {
            // This must run first: it guarantees the lookup on the next line is not null before
            // UpgradeTechnology is called on it.
            AddTechnology(_technologyType);
            GetPlayerTechnology(_technologyType).UpgradeTechnology();
            ChangeTechAction?.Invoke(_technologyType);
        }
        #endregion

        #region StorageWorkshop

        public HeroStorage GetStorage(StorageType _storageType)
        {
            return playerStorages.Find(_storage => _storage.StorageType == _storageType);
        }
        
        public void AddStorage(HeroStorage _heroStorage)
        {
            // A storage whose type is already owned is ignored, and the first one added stays.
            if (GetStorage(_heroStorage.StorageType) == null)
                playerStorages.Add(_heroStorage);
        }

        public void AddShopItem (HeroShopItem _heroShopItem)
        {
            // Duplicates by item type are ignored, so the first item added for a type stays.
            if (GetShopItem(_heroShopItem.GetItemType) == null)
                playerShopItems.Add(_heroShopItem);
        }

        public HeroShopItem GetShopItem (ShopItemType _itemType)
        {
            return playerShopItems.Find(_item => _item.GetItemType == _itemType);
        }

        public bool IsItemOpened(ShopItemType _shopItem)
        {
            // An item counts as opened simply because the player owns an entry for its type.
            return GetShopItem(_shopItem) != null;
        }



        #endregion
    }
}
