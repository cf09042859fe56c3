// Stand-in for Zenject's [Inject] attribute (the Zenject package is not available here).
using System;

namespace Zenject
{
    /// <summary>
    /// Marks a field, property or method that DiContainer.Inject fills from the container.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
    }
}
