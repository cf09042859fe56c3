/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace CodeBase.VisitorCode
{
    public class MarketStorage : MonoBehaviour
    {
    }
}
