// Stand-in for Zenject's ScopeConcreteIdArgConditionCopyNonLazyBinder (the Zenject package is not available here).
namespace Zenject
{
    /// <summary>
    /// The scope step of a Bind chain. Without a scope every resolve makes a new value.
    /// </summary>
    public class ScopeConcreteIdArgConditionCopyNonLazyBinder : ConcreteIdArgConditionCopyNonLazyBinder
    {
        internal ScopeConcreteIdArgConditionCopyNonLazyBinder(Binding _binding)
            : base(_binding)
        {
        }

        /// <summary>
        /// One value for this binding, made on first use.
        /// </summary>
        public ConcreteIdArgConditionCopyNonLazyBinder AsSingle()
        {
            Binding.Cached = true;
            return this;
        }

        /// <summary>
        /// Same as AsSingle here: the binding keeps the value it made first.
        /// </summary>
        public ConcreteIdArgConditionCopyNonLazyBinder AsCached()
        {
            Binding.Cached = true;
            return this;
        }
    }
}
