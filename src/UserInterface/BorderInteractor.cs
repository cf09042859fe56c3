/*
 * A component that exposes a gradient, an intensity value and a border image so they can be set in
 * the Unity inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CodeBase.UserInterface
{
    public class BorderInteractor : MonoBehaviour
    {
        [SerializeField] private Gradient gradient;
        [SerializeField] private float gradientIntensity;
        [SerializeField] private Image zoneBorder;
    }
}
