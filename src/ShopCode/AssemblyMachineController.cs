using UnityEngine;

namespace CodeBase.ShopCode
{
    public class AssemblyMachineController : MonoBehaviour
    {
        [Header("Slot")]
        [SerializeField] private GameObject fullSlot;

        public void IsFullSlot(bool _full) => fullSlot.SetActive(_full);
    }
}
