using UnityEngine;

namespace SoundManagerCode.Tags
{
    /// <summary>
    /// Marks a volume field so the Inspector draws it as a sound bar.
    /// </summary>
    public class SoundBarAttribute : PropertyAttribute
    {
    }
}
