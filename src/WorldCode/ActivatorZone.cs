/*
 * Configure stores the player storage that IsPlayer compares against and the storage type sent
 * with each event. It then sets interactivity, which also shows or hides the zone view. Trigger
 * enter and exit fire their actions only while interactive, and only for a collider whose
 * HeroController reports a matching PlayerStorage.
 */
using System;
using CodeBase.PlayerCode;
using CodeBase.ShopCode;
using UnityEngine;

namespace CodeBase.WorldCode
{
    /// <summary>
    /// A trigger zone by a storage: while interactive, it reports the player stepping in and out
    /// with the storage type it serves.
    /// </summary>
    public class ActivatorZone : MonoBehaviour
    {
        [SerializeField, Header("View")] private GameObject zoneView;

        public Action<StorageType> PlayerEnterAction;
        public Action<StorageType> PlayerExitAction;

        private bool isInteractive;
        private PlayerStorage playerStorage;
        private StorageType storageType;

        public void Configure(bool _interactive, PlayerStorage _playerStorage, StorageType _storageType)
        {
            playerStorage = _playerStorage;
            storageType = _storageType;
            InteractiveStatus(_interactive);
        }

        public void InteractiveStatus(bool _active)
        {
            // The zone view is visible exactly when the zone is interactive.
            isInteractive = _active;
            zoneView.SetActive(_active);
        }

        private void OnTriggerEnter(Collider _other)
        {
            if (isInteractive && IsPlayer(_other)) PlayerEnterAction?.Invoke(storageType);
        }

        private void OnTriggerExit(Collider _other)
        {
            if (isInteractive && IsPlayer(_other)) PlayerExitAction?.Invoke(storageType);
        }

        /// <summary>
        /// A collider without a HeroController fails the pattern match, and a hero holding another
        /// storage is ignored.
        /// </summary>
        private bool IsPlayer(Collider _other) =>
            _other.GetComponent<HeroController>() is HeroController hero && hero.PlayerStorage() == playerStorage;
    }
}
