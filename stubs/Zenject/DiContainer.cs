// Stand-in for Zenject's DiContainer (the Zenject package is not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    /// Holds bindings by contract type and fills [Inject] members; failed lookups go to the parent.
    public class DiContainer
    {
        private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Objects already injected, so a scene pass does not inject what a container made.
        private static readonly ConditionalWeakTable<object, object> injectedObjects = new ConditionalWeakTable<object, object>();
        private static readonly object InjectedMark = new object();

        private readonly List<Binding> bindings = new List<Binding>();

        public DiContainer()
            : this(null)
        {
        }

        public DiContainer(DiContainer _parentContainer)
        {
            ParentContainer = _parentContainer;
            Bind<DiContainer>().FromInstance(this);
        }

        public DiContainer ParentContainer { get; }

        /// Where InstantiatePrefab puts copies when no parent is given; null means the scene root.
        internal Transform DefaultParent { get; set; }

        /// <summary>
        /// The objects FromComponentInHierarchy searches; set by the context that owns the container.
        /// </summary>
        internal Func<IEnumerable<GameObject>> HierarchyRoots { get; set; }

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
        {
            var binding = new Binding(this, typeof(TContract));
            bindings.Add(binding);
            return new ConcreteIdBinderGeneric<TContract>(binding);
        }

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract), null);
        }

        /// Fills [Inject] fields and properties, then calls [Inject] methods, base classes first.
        public void Inject(object _injectable)
        {
            if (_injectable == null)
            {
                throw new ArgumentNullException(nameof(_injectable));
            }

            injectedObjects.AddOrUpdate(_injectable, InjectedMark);

            var chain = new List<Type>();
            for (Type type = _injectable.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                chain.Insert(0, type);
            }

            foreach (Type type in chain)
            {
                foreach (FieldInfo field in type.GetFields(MemberFlags))
                {
                    // Every [Inject] member is resolved as required, by contract type alone;
                    // Zenject's optional injection and Id-keyed bindings are absent here.
                    if (field.IsDefined(typeof(InjectAttribute), true))
                    {
                        field.SetValue(_injectable, Resolve(field.FieldType, type.Name + "." + field.Name));
                    }
                }

                foreach (PropertyInfo property in type.GetProperties(MemberFlags))
                {
                    if (property.IsDefined(typeof(InjectAttribute), true))
                    {
                        property.SetValue(_injectable, Resolve(property.PropertyType, type.Name + "." + property.Name));
                    }
                }
            }

            foreach (Type type in chain)
            {
                foreach (MethodInfo method in type.GetMethods(MemberFlags))
                {
                    if (!method.IsDefined(typeof(InjectAttribute), true))
                    {
                        continue;
                    }

                    ParameterInfo[] parameters = method.GetParameters();
                    var arguments = new object[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        arguments[i] = Resolve(parameters[i].ParameterType, type.Name + "." + method.Name + "(" + parameters[i].Name + ")");
                    }

                    try
                    {
                        method.Invoke(_injectable, arguments);
                    }
                    catch (TargetInvocationException exception) when (exception.InnerException != null)
                    {
                        ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                    }
                }
            }
        }

        /// Copies the prefab and injects its MonoBehaviours before any of them gets Awake.
        public GameObject InstantiatePrefab(Object _prefab)
        {
            Transform parent = DefaultParent;
            return InstantiateInjected(_prefab, _original => parent == null
                ? (GameObject)Object.Instantiate(_original)
                : (GameObject)Object.Instantiate(_original, parent));
        }

        public GameObject InstantiatePrefab(Object _prefab, Vector3 _position, Quaternion _rotation, Transform _parentTransform)
        {
            return InstantiateInjected(_prefab, _original => (GameObject)Object.Instantiate(_original, _position, _rotation, _parentTransform));
        }

        /// <summary>
        /// InstantiatePrefab, then the copy's first T component (its children searched too).
        /// </summary>
        public T InstantiatePrefabForComponent<T>(Object _prefab)
        {
            return ComponentOf<T>(InstantiatePrefab(_prefab));
        }

        public T InstantiatePrefabForComponent<T>(Object _prefab, Vector3 _position, Quaternion _rotation, Transform _parentTransform)
        {
            return ComponentOf<T>(InstantiatePrefab(_prefab, _position, _rotation, _parentTransform));
        }

        internal static Component FindComponent(GameObject _root, Type _type, bool _includeInactive)
        {
            foreach (Component component in _root.GetComponentsInChildren<Component>(_includeInactive))
            {
                if (_type.IsInstanceOfType(component))
                {
                    return component;
                }
            }

            return null;
        }

        internal object FindInHierarchy(Type _type, bool _includeInactive)
        {
            if (HierarchyRoots == null)
            {
                throw new ZenjectException("FromComponentInHierarchy for " + _type.Name + " needs a container that belongs to a context.");
            }

            foreach (GameObject root in HierarchyRoots())
            {
                Component component = FindComponent(root, _type, _includeInactive);
                if (component != null)
                {
                    return component;
                }
            }

            throw new ZenjectException("No " + _type.Name + " found in the context's hierarchy.");
        }

        /// <summary>
        /// Resolves the bindings marked NonLazy, in the order they were bound.
        /// </summary>
        internal void ResolveNonLazy()
        {
            foreach (Binding binding in bindings.ToArray())
            {
                if (binding.NonLazy)
                {
                    binding.GetInstance();
                }
            }
        }

        /// <summary>
        /// Injects the object unless some container already did.
        /// </summary>
        internal void InjectOnce(object _injectable)
        {
            if (!injectedObjects.TryGetValue(_injectable, out _))
            {
                Inject(_injectable);
            }
        }

        internal object Resolve(Type _type, string _requester)
        {
            for (DiContainer container = this; container != null; container = container.ParentContainer)
            {
                Binding binding = container.FindOwnBinding(_type);
                if (binding != null)
                {
                    return binding.GetInstance();
                }
            }

            string message = "Unable to resolve " + _type.Name;
            if (_requester != null)
            {
                message += " for " + _requester;
            }

            throw new ZenjectException(message + ": nothing is bound to it in this container or its parents.");
        }

        /// The one binding of exactly this contract type, as Zenject matches it.
        private Binding FindOwnBinding(Type _type)
        {
            return Single(_binding => _binding.ContractType == _type, _type);
        }

        private Binding Single(Predicate<Binding> _match, Type _type)
        {
            Binding found = null;
            foreach (Binding binding in bindings)
            {
                if (!_match(binding))
                {
                    continue;
                }

                if (found != null)
                {
                    throw new ZenjectException("Found more than one binding for " + _type.Name + " when only one was expected.");
                }

                found = binding;
            }

            return found;
        }

        private GameObject InstantiateInjected(Object _prefab, Func<GameObject, GameObject> _clone)
        {
            GameObject original = _prefab as GameObject;
            if (original == null && _prefab is Component component)
            {
                original = component.gameObject;
            }

            if (original == null)
            {
                throw new ZenjectException("InstantiatePrefab needs a GameObject or a component of one, not " + (_prefab == null ? "null" : _prefab.GetType().Name) + ".");
            }

            // The copy is made inactive, so nothing on it wakes before it is injected.
            bool wasActive = original.activeSelf;
            if (wasActive)
            {
                original.SetActive(false);
            }

            GameObject copy;
            try
            {
                copy = _clone(original);
            }
            finally
            {
                if (wasActive)
                {
                    original.SetActive(true);
                }
            }

            foreach (MonoBehaviour behaviour in copy.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Inject(behaviour);
            }

            if (wasActive)
            {
                copy.SetActive(true);
            }

            return copy;
        }

        private static T ComponentOf<T>(GameObject _copy)
        {
            Component component = FindComponent(_copy, typeof(T), true);
            if (component == null)
            {
                throw new ZenjectException("The prefab " + _copy.name + " has no " + typeof(T).Name + " component.");
            }

            return (T)(object)component;
        }
    }
}
