using System;
using System.Collections.Generic;
using Codebase.PlayerCode;
using CodeBase.Enemy;
using CodeBase.Infrastructure.Ad;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using UnityEngine;

namespace CodeBase.PlayerCode
{
    /// <summary>
    /// Marked serializable so Unity can save and restore the whole profile, including the private
    /// lists and the backing fields below.
    /// </summary>
    [Serializable]
    public class Player
    {
        /// <summary>
        /// The field: target puts SerializeField on the compiler-made backing field, because Unity
        /// ignores it on the property itself. The saved name follows the property name, so renaming
        /// a property drops its stored value.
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
        /// The private setter keeps outside code from changing the level, but Unity still restores
        /// it on load through the backing field.
        /// </summary>
        [field: SerializeField]
        public int CurrentLevel { get; private set; }
        [field: SerializeField]
        public int PlayerAllMission { get; private set; }
        /// <summary>
        /// The lists stay private and are saved only because of SerializeField.
        /// </summary>
        [SerializeField, Header("Game data")]
        private List<ResourceUnit> playerResources;
        [SerializeField] private List<Technology> playerTechnologies;
        [SerializeField]
        private List<HeroShopItem> playerShopItems;
        [SerializeField]
        private List<HeroStorage> playerStorages;
        [field: SerializeField, Header("Game settings")]
        public bool IsMusicOn { get; set; }
        [field: SerializeField]
        public bool IsSoundOn { get; set; }
        [field: SerializeField]
        public bool IsVibrationOn { get; set; }

        //Events
        public static Action<ResourceType, int, bool> ChangeResCountAction;
        /// <summary>
        /// Static, so handlers are shared by every Player instance and stay attached until removed.
        /// </summary>
        public static Action<TechnologyType> ChangeTechAction;


        public void StartNewLevel()
        {
        }
        public void CompleteDungeon ()
        {
           
        }

        #region ResourceWorkshop

        public void AddResource(ResourceType _resType , int _count)
        {
            
        }

        public int GetResourceInfo(ResourceType _resourceType)
        {
           return 0;
        }

        public int GetResource(ResourceType _resType , int _count)
        {
            return 0;
        }

        public void GetResource(ResourceUnit _resourceUnit)
        {
            
        }

        public int HaveResources(ResourceType _resType)
        {
            return 0;
        }

        public bool HaveResources(ResourceUnit _resourceUnit)
        {
            return false;
        }

        #endregion
        
        #region TechnologyWorkshop
        public Technology GetPlayerTechnology(TechnologyType _technologyType)
        {
            return null ;
        }

        public int GetTechnologyLevel (TechnologyType _technologyType)
        {
            return 0;
        }

        public void AddUpgradeTechnology (TechnologyType _technologyType)
        {
            
        }
        #endregion

        #region StorageWorkshop

        public HeroStorage GetStorage(StorageType _storageType)
        {
            return null;
        }
        
        public void AddStorage(HeroStorage _heroStorage)
        {
            
        }

        public void AddShopItem (HeroShopItem _heroShopItem)
        {
           
        }

        public HeroShopItem GetShopItem (ShopItemType _itemType)
        {
            return null;
        }

        public bool IsItemOpened(ShopItemType _shopItem)
        {
            return false;
        }



        #endregion
    }
}
