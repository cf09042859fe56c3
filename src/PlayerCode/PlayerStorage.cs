/*
 * Keeps a Player profile on a component, loads and saves it as JSON under one PlayerPrefs key, and
 * forwards resource, technology, tutorial and storage calls to it. While enabled, it listens to
 * GameManager's cargo event and Player's resource event. It turns cargo changes into full and
 * empty signals, and money changes into GoldChanged. LoadPlayer replaces the whole profile object,
 * so a reference taken earlier through GetPlayer still points at the old profile.
 */
using System.Collections.Generic;
using Codebase.PlayerCode;
using CodeBase.CommonCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using UnityEngine;
using UnityEngine.Events;

namespace CodeBase.PlayerCode
{
    /// <summary>
    /// Holds the loaded profile on the player's object and saves it to PlayerPrefs as JSON. The
    /// serialized profile below is the one a first start plays with.
    /// </summary>
    public class PlayerStorage : MonoBehaviour
    {
        /// <summary>
        /// The one PlayerPrefs key for the profile, so each save overwrites the previous one.
        /// </summary>
        private const string PlayerKey = "Player";

        /// <summary>
        /// Set in the field initializer so the component has a profile before LoadPlayer runs; with
        /// no saved key, LoadPlayer keeps this one.
        /// </summary>
        [SerializeField, Header("Profile")] private Player player = new Player();
        [SerializeField] private TutorialStorage tutorialStorage;

        [SerializeField, Header("Points")] private Transform assemblyPoint;

        [SerializeField, Header("Suit")] private PlayerStatusDirection playerStatusDirection;
        [SerializeField] private List<ResourceType> playerSuit = new List<ResourceType>();

        public UnityEvent GoldChanged = new UnityEvent();

        /// <summary>
        /// Builds a new one-item list on every read, so adding to or removing from it changes
        /// nothing stored here.
        /// </summary>
        public List<Player> HeroStack => new List<Player> { player };
        /// <summary>
        /// Gives the profile only while its IsActive is true; otherwise null.
        /// </summary>
        public Player GetCurrentHero => HeroStack.Find(_hero => _hero.IsActive);
        /// <summary>
        /// Built fresh on each read from the profile's CurrentLevel, so a held copy does not follow
        /// later level changes.
        /// </summary>
        public PlayerLevel CurrentLevel => new PlayerLevel { levelID = player.CurrentLevel };
        public bool IsTutorialPassed => player.IsTutorialCompleted;
        /// <summary>
        /// The last cargo count reported through HeroCargoAction; it stays 0 until the first
        /// report.
        /// </summary>
        public int Count { get; private set; }
        public Transform AssemblyPoint => assemblyPoint;
        public PlayerStatusDirection PlayerStatusDirection => playerStatusDirection;
        public List<ResourceType> PlayerSuit => playerSuit;

        /// <summary>
        /// Static events are joined here and left in OnDisable, so a disabled or destroyed
        /// component no longer reacts to them.
        /// </summary>
        private void OnEnable()
        {
            GameManager.HeroCargoAction += HeroCargoReaction;
            Player.ChangeResCountAction += ChangeResourceReaction;
        }

        private void OnDisable()
        {
            GameManager.HeroCargoAction -= HeroCargoReaction;
            Player.ChangeResCountAction -= ChangeResourceReaction;
        }

        #region Profile

        public Player GetPlayer() => player;

        public void LoadPlayer()
        {
            // With no saved key the current profile stays as it is, and nothing is written until
            // SavePlayer.
            if (PlayerPrefs.HasKey(PlayerKey))
                player = JsonUtility.FromJson<Player>(PlayerPrefs.GetString(PlayerKey));
        }

        public void SavePlayer()
        {
            PlayerPrefs.SetString(PlayerKey, JsonUtility.ToJson(player));
            PlayerPrefs.Save();
        }

        #endregion

        #region Tutorial

        public TutorialStorage GetTutorialStorage() => tutorialStorage;

        public int GetTutorialIndex() => player.TutorialStep;

        public void UpdateTutorialIndex(int _index) => player.TutorialStep = _index;

        #endregion

        #region Resources

        public bool HasResource(ResourceType _type) => player.HaveResources(_type) > 0;

        public int GetResourceCount(ResourceType _type) => player.GetResourceInfo(_type);

        public bool IsEnough(ResourceType _type, int _amount) => player.HaveResources(new ResourceUnit(_type, _amount));

        public void AddResource(ResourceType _type, int _amount) => player.AddResource(_type, _amount);

        /// <summary>
        /// Removal goes through the profile's GetResource; what happens when the amount is larger
        /// than the count is up to Player.
        /// </summary>
        public void RemoveResource(ResourceType _type, int _amount) => player.GetResource(_type, _amount);

        #endregion

        #region Technologies

        public void AddTechnology(TechnologyType _type) => player.AddTechnology(_type);

        public Technology GetTechnology(TechnologyType _type) => player.GetPlayerTechnology(_type);

        public void UpgradeTechnology(TechnologyType _type) => player.AddUpgradeTechnology(_type);

        #endregion

        #region Shop and storages

        public bool IsAvailableItemType(ShopItemType _type) => player.IsItemOpened(_type);

        /// <summary>
        /// Each call adds a new HeroStorage that has only its type set; whether repeated types are
        /// kept is up to Player.AddStorage.
        /// </summary>
        public void RegisterStorage(StorageType _type) => player.AddStorage(new HeroStorage { StorageType = _type });

        public void ConfigurePoints(ResourcesPool _pool)
        {
        }

        public void ConfigureComponents(ResourcesPool _pool)
        {
        }

        #endregion

        /// <summary>
        /// Cargo growing to its maximum reports the storage full; cargo dropping to nothing reports
        /// it empty.
        /// </summary>
        private void HeroCargoReaction(int _count, int _max)
        {
            // Compares against the previous Count before updating it. With max 5: going from 4 to
            // 5 reports full, a repeated 5 does not, going from 5 to 0 reports empty, and 0 to 0
            // does not.
            if (_count > Count && _count >= _max)
                GameManager.HaveResourcesAction?.Invoke();
            else if (_count == 0 && Count > 0)
                GameManager.NoResourcesAction?.Invoke();
            // Updated last because both checks above need the previous count.
            Count = _count;
        }

        private void ChangeResourceReaction(ResourceType _type, int _count, bool _increment)
        {
            // Only money changes raise GoldChanged; other resource types are ignored here.
            if (_type == ResourceType.Money)
                GoldChanged?.Invoke();
        }
    }
}
