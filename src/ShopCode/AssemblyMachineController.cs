/*
 * Sets up an assembly machine's entry zone in Awake for the assigned player storage and the
 * AssemblyToyParts storage type. While the component is enabled, the player stepping in first
 * sends this machine's transform to GameManager.StartSelectionProcessAction. It then sends
 * GameManager.AssemblyMachineStatus three flags for the parts storage's head, torso and legs
 * counts. IsFullSlot only toggles the slot object.
 */
using CodeBase.CommonCode;
using CodeBase.PlayerCode;
using CodeBase.WorldCode;
using UnityEngine;

namespace CodeBase.ShopCode
{
    public class AssemblyMachineController : MonoBehaviour
    {
        [Header("Slot")]
        [SerializeField] private GameObject fullSlot;

        [Header("Production")]
        [SerializeField] private ActivatorZone activatorZone;
        [SerializeField] private PlayerStorage playerStorage;
        [SerializeField] private StorageController partsStorage;

        private void Awake()
        {
            // Awake runs before OnEnable, so the zone knows its player and storage type before any
            // entry can be handled.
            activatorZone.Configure(true, playerStorage, StorageType.AssemblyToyParts);
        }

        private void OnEnable()
        {
            activatorZone.PlayerEnterAction += PlayerEnterReaction;
        }

        private void OnDisable()
        {
            activatorZone.PlayerEnterAction -= PlayerEnterReaction;
        }

        public void IsFullSlot(bool _full) => fullSlot.SetActive(_full);

        /// <summary>
        /// The hero at the machine starts production at this machine, then learns which parts its
        /// storage already holds.
        /// </summary>
        private void PlayerEnterReaction(StorageType _storageType)
        {
            GameManager.StartSelectionProcessAction?.Invoke(transform);
            // Each flag is true when its count is above zero, so 0 heads, 2 torsos and 1 leg give
            // false, true, true.
            GameManager.AssemblyMachineStatus?.Invoke(partsStorage.HeadInStorage() > 0,
                partsStorage.TorsoInStorage() > 0, partsStorage.LegsInStorage() > 0);
        }
    }
}
