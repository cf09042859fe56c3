using UnityEngine;

namespace CodeBase.ShopCode
{
    /// <summary>
    /// The sign over a storage slot: a message bubble and the icon of the resource asked for.
    /// </summary>
    public class StorageUnitMarker : MonoBehaviour
    {
        [SerializeField] private GameObject messageView;
        [SerializeField] private GameObject resourceView;

        public void StopSendMessage()
        {
            messageView.SetActive(false);
        }

        public void DelResource()
        {
            resourceView.SetActive(false);
        }
    }
}
