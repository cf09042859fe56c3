// Stand-in for Zenject's ConcreteIdBinderGeneric (the Zenject package is not available here).
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// The first step of Bind&lt;TContract&gt;(): where the value comes from.
    /// </summary>
    public class ConcreteIdBinderGeneric<TContract>
    {
        private readonly Binding binding;

        internal ConcreteIdBinderGeneric(Binding _binding)
        {
            binding = _binding;
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromInstance(TContract _instance)
        {
            binding.Provider = () => _instance;
            return new ScopeConcreteIdArgConditionCopyNonLazyBinder(binding);
        }

        /// Hands out the first TContract in an injected copy of the prefab (children searched too).
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromComponentInNewPrefab(Object _prefab)
        {
            var container = binding.Container;
            binding.Provider = () =>
            {
                GameObject copy = container.InstantiatePrefab(_prefab);
                Component component = DiContainer.FindComponent(copy, typeof(TContract), true);
                if (component == null)
                {
                    throw new ZenjectException("The prefab " + copy.name + " has no " + typeof(TContract).Name + " component.");
                }

                return component;
            };
            return new ScopeConcreteIdArgConditionCopyNonLazyBinder(binding);
        }

        /// Hands out the first TContract already in the context's hierarchy.
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromComponentInHierarchy(bool _includeInactive = true)
        {
            var container = binding.Container;
            binding.Provider = () => container.FindInHierarchy(typeof(TContract), _includeInactive);
            return new ScopeConcreteIdArgConditionCopyNonLazyBinder(binding);
        }
    }
}
