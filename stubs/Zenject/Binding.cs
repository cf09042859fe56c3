// Stand-in for Zenject's binding record (the Zenject package is not available here).
using System;

namespace Zenject
{
    /// <summary>
    /// One Bind call: the contract type, how to make the value, and whether to keep it.
    /// </summary>
    internal sealed class Binding
    {
        private object instance;
        private bool hasInstance;
        private bool resolving;

        public Binding(DiContainer _container, Type _contractType)
        {
            Container = _container;
            ContractType = _contractType;
        }

        public DiContainer Container { get; }
        public Type ContractType { get; }

        /// <summary>
        /// Makes the value; set by the From... call.
        /// </summary>
        public Func<object> Provider { get; set; }

        /// <summary>
        /// AsSingle/AsCached: the first value is kept and handed out again.
        /// </summary>
        public bool Cached { get; set; }

        /// <summary>
        /// NonLazy: resolved once the installers have run.
        /// </summary>
        public bool NonLazy { get; set; }

        public object GetInstance()
        {
            if (Cached && hasInstance)
            {
                return instance;
            }

            if (Provider == null)
            {
                throw new ZenjectException("The binding of " + ContractType.Name + " has no From... method, so there is nothing to resolve.");
            }

            if (resolving)
            {
                throw new ZenjectException("Circular dependency while resolving " + ContractType.Name + ".");
            }

            resolving = true;
            object value;
            try
            {
                value = Provider();
            }
            finally
            {
                resolving = false;
            }

            if (Cached)
            {
                instance = value;
                hasInstance = true;
            }

            return value;
        }
    }
}
