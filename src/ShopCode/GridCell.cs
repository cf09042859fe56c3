using CodeBase.VisitorCode;
using UnityEngine;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// A place by the shop's storages where goods are put down for a visitor.
    /// </summary>
    public class GridCell : MonoBehaviour
    {
        [Header("Cell")]
        public StorageUnit storage;
        [field: SerializeField] public int StorageFeeCount { get; private set; }

        public bool IsEmpty { get; set; } = true;

        public VisitorController Visitor { get; set; }

        public Vector3 GetWorldPosition() => transform.position;
    }
}
