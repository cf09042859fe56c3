/*
 * Tests the player economy through a PlayerStorage component: resource gains and spends,
 * technology levels, shop items and storages. Each is read back from the storage, its Player
 * profile, Player's static change events and, in one test, a ResourceViewer showing money. The
 * constructor calls TestKit's Reset, attaches recorders and only then creates the storage. Because
 * xUnit makes a new instance for each test, every test gets its own storage and empty recorders.
 * Saved lists are checked by turning the profile into JSON with JsonUtility and reading it back
 * into SavedLists.
 */
using System.Collections.Generic;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using CodeBase.UserInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    public class EconomyTests
    {
        /// <summary>
        /// Each entry is (type, count, increment) as raised by Player.ChangeResCountAction; after a
        /// spend the count is the remaining total, so holding 30 and spending 12 records (Money,
        /// 18, false).
        /// </summary>
        private readonly List<(ResourceType, int, bool)> resourceChanges = new List<(ResourceType, int, bool)>();
        private readonly List<TechnologyType> technologyChanges = new List<TechnologyType>();
        private readonly PlayerStorage playerStorage;

        // The player's object in a scene, holding a new profile, with the profile's events recorded.
        public EconomyTests()
        {
            Reset();
            // Player's events are static, so these recorders are attached before the storage
            // exists and hear whatever Player raises them.
            Player.ChangeResCountAction += (_type, _count, _increment) => resourceChanges.Add((_type, _count, _increment));
            Player.ChangeTechAction += technologyChanges.Add;
            playerStorage = new GameObject("Player").AddComponent<PlayerStorage>();
        }

        [Fact]
        public void ResourcesAddedAndSpentShowInTheProfileItsEventsAndTheViewer()
        {
            int goldChanges = 0;
            playerStorage.GoldChanged.AddListener(() => goldChanges++);
            var container = Make<RectTransform>("Container");
            var text = Make<TextMeshProUGUI>("Text");
            // Add sets the viewer's fields from name and value pairs, and the object is activated
            // only after that; the viewer shows Money from this test's storage.
            Add<ResourceViewer>(Off("MoneyViewer"), "playerStorage", playerStorage, "resourceType", ResourceType.Money, "resourcesStorageSo", Catalogue(),
                "viewerContainer", container, "viewerText", text, "viewerIcon", Make<Image>("Icon")).gameObject.SetActive(true);
            // With no money held, the viewer keeps its container hidden.
            Assert.False(container.gameObject.activeSelf);

            playerStorage.AddResource(ResourceType.Money, 30);
            playerStorage.AddResource(ResourceType.RedMaterial, 4);
            playerStorage.RemoveResource(ResourceType.Money, 12);

            Assert.Equal(18, playerStorage.GetResourceCount(ResourceType.Money));
            Assert.Equal(4, playerStorage.GetPlayer().GetResourceInfo(ResourceType.RedMaterial));
            Assert.True(playerStorage.HasResource(ResourceType.RedMaterial));
            Assert.False(playerStorage.HasResource(ResourceType.GreenMaterial));
            Assert.True(playerStorage.IsEnough(ResourceType.Money, 18));
            Assert.Equal(new[] { (ResourceType.Money, 30, true), (ResourceType.RedMaterial, 4, true), (ResourceType.Money, 18, false) }, resourceChanges);
            // There are two GoldChanged calls for the two Money changes; the RedMaterial gain
            // raises none.
            Assert.Equal(2, goldChanges);
            Assert.True(container.gameObject.activeSelf);
            Assert.Equal("18", text.text);

            playerStorage.RemoveResource(ResourceType.Money, 18);
            // Spending the last 18 brings money to zero and hides the container again.
            Assert.False(container.gameObject.activeSelf);
        }

        [Fact]
        public void SpendingMoreThanHeldSpendsNothing()
        {
            playerStorage.AddResource(ResourceType.Money, 5);
            resourceChanges.Clear();

            // With 5 held, a check for 6 fails and GetResource for 6 returns 0; the later checks
            // show that neither this nor removing BlueMaterial, which was never gained, changes
            // money or raises an event.
            Assert.False(playerStorage.IsEnough(ResourceType.Money, 6));
            Assert.Equal(0, playerStorage.GetPlayer().GetResource(ResourceType.Money, 6));
            playerStorage.RemoveResource(ResourceType.BlueMaterial, 1);

            Assert.Equal(5, playerStorage.GetResourceCount(ResourceType.Money));
            Assert.Empty(resourceChanges);
        }

        [Fact]
        public void TechnologyUpgradedFromLevelZeroReachesLevelOne()
        {
            // No Backpack entry exists before the first upgrade.
            Assert.Null(playerStorage.GetTechnology(TechnologyType.Backpack));

            // Upgrading a technology that is not held gives it level 1, so two upgrades reach 2;
            // AddTechnology leaves Gear at 0 and raises no ChangeTechAction.
            playerStorage.UpgradeTechnology(TechnologyType.Backpack);
            playerStorage.AddTechnology(TechnologyType.Gear);
            playerStorage.UpgradeTechnology(TechnologyType.Backpack);

            Assert.Equal(2, playerStorage.GetTechnology(TechnologyType.Backpack).TechnologyLevel);
            Assert.Equal(0, playerStorage.GetPlayer().GetTechnologyLevel(TechnologyType.Gear));
            Assert.Equal(new[] { TechnologyType.Backpack, TechnologyType.Backpack }, technologyChanges);
        }

        [Fact]
        public void ShopItemOpenedTwiceIsKeptOnce()
        {
            Player player = playerStorage.GetPlayer();
            // A shop item record as the saved profile holds it.
            string json = "{\"<GetItemType>k__BackingField\":" + (int)ShopItemType.FirstShelf + ",\"<OpeningStatus>k__BackingField\":1}";

            // The item type is written as its enum's integer value; adding the same record twice
            // must leave one saved entry.
            player.AddShopItem(JsonUtility.FromJson<HeroShopItem>(json));
            player.AddShopItem(JsonUtility.FromJson<HeroShopItem>(json));

            Assert.True(player.IsItemOpened(ShopItemType.FirstShelf));
            Assert.False(player.IsItemOpened(ShopItemType.SecondShelf));
            // The profile's JSON is read back into SavedLists, so this counts the entries
            // JsonUtility actually writes for playerShopItems.
            Assert.Single(JsonUtility.FromJson<SavedLists>(JsonUtility.ToJson(player)).playerShopItems);
        }

        [Fact]
        public void StoragesAreRegisteredOncePerType()
        {
            // Registering MountainOfMoney a second time must not add a second saved storage.
            playerStorage.RegisterStorage(StorageType.MountainOfMoney);
            playerStorage.RegisterStorage(StorageType.MountainOfMoney);

            Assert.Equal(StorageType.MountainOfMoney, playerStorage.GetPlayer().GetStorage(StorageType.MountainOfMoney).StorageType);
            Assert.Single(JsonUtility.FromJson<SavedLists>(JsonUtility.ToJson(playerStorage.GetPlayer())).playerStorages);
        }

        /// <summary>
        /// The profile's saved lists, read back from its JSON.
        /// </summary>
        [System.Serializable]
        private class SavedLists
        {
            /// <summary>
            /// These fields carry the names of the profile's serialized fields, so that JsonUtility
            /// fills them.
            /// </summary>
            public List<HeroShopItem> playerShopItems;
            public List<Codebase.PlayerCode.HeroStorage> playerStorages;
        }
    }
}
