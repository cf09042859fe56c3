/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace CodeBase.ShopCode
{
    public class MachineController : MonoBehaviour
    {
    }
}
