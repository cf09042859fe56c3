// Stand-in for Zenject's ConcreteIdArgConditionCopyNonLazyBinder (the Zenject package is not available here).
namespace Zenject
{
    /// <summary>
    /// The last step of a Bind chain.
    /// </summary>
    public class ConcreteIdArgConditionCopyNonLazyBinder
    {
        internal ConcreteIdArgConditionCopyNonLazyBinder(Binding _binding)
        {
            Binding = _binding;
        }

        internal Binding Binding { get; }

        /// <summary>
        /// Resolves the binding as soon as the context's installers have run, instead of on first use.
        /// </summary>
        public void NonLazy()
        {
            Binding.NonLazy = true;
        }
    }
}
