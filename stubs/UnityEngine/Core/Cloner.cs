// Stand-in for Unity's object cloning behind Instantiate: serialized fields copied, references inside the copy remapped (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;

        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject || original is Component)
            {
                return InstantiateHierarchy(original, parent, worldSpace, position, rotation);
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Object copy = CreateObject(original.GetType());
            CopySerializedFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject)
            {
                MessageTable.Send(copy, "Awake");
                MessageTable.Send(copy, "OnEnable");
            }
            return copy;
        }

        private static Object InstantiateHierarchy(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            GameObject sourceRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<GameObject, GameObject>>();
            GameObject cloneRoot = CloneObjects(sourceRoot, null, map, pairs);

            foreach (KeyValuePair<GameObject, GameObject> pair in pairs)
            {
                List<Component> from = pair.Key.ComponentList;
                List<Component> to = pair.Value.ComponentList;
                for (int i = 0; i < from.Count && i < to.Count; i++)
                {
                    CopySerializedFields(from[i], to[i], map);
                }
                if (!ReferenceEquals(pair.Key, sourceRoot))
                {
                    pair.Value.SetActiveSilently(pair.Key.activeSelf);
                }
            }
            cloneRoot.name = sourceRoot.name + "(Clone)";

            Transform source = sourceRoot.transform;
            Transform clone = cloneRoot.transform;
            if (position.HasValue)
            {
                clone.SetParentSilently(parent, false);
                clone.rotation = rotation ?? Quaternion.identity;
                clone.position = position.Value;
            }
            else if (!ReferenceEquals(parent, null))
            {
                clone.SetParentSilently(parent, false);
                if (worldSpace)
                {
                    clone.rotation = source.rotation;
                    clone.position = source.position;
                }
            }
            else
            {
                clone.localRotation = source.rotation;
                clone.localPosition = source.position;
            }

            cloneRoot.SetActiveSilently(sourceRoot.activeSelf);
            Engine.SyncActivation(cloneRoot);
            return map[original];
        }

        /// Creates the copy's GameObjects (inactive) and components with the same types, filling the reference map.
        private static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<GameObject, GameObject>> pairs)
        {
            var clone = new GameObject(source.name, false);
            clone.layer = source.layer;
            if (!ReferenceEquals(parent, null))
            {
                clone.transform.SetParentSilently(parent, false);
            }
            if (source.transform is RectTransform)
            {
                clone.ReplaceTransformWithRect();
            }
            map[source] = clone;
            pairs.Add(new KeyValuePair<GameObject, GameObject>(source, clone));
            foreach (Component component in source.ComponentList)
            {
                if (component is Transform)
                {
                    map[component] = clone.transform;
                    continue;
                }
                var copy = (Component)CreateObject(component.GetType());
                clone.AttachSilently(copy);
                map[component] = copy;
            }
            // Keep the component lists aligned by index: the transform stays first on both sides.
            List<Component> sourceList = source.ComponentList;
            List<Component> cloneList = clone.ComponentList;
            int transformIndex = sourceList.FindIndex(c => c is Transform);
            if (transformIndex > 0)
            {
                cloneList.Remove(clone.transform);
                cloneList.Insert(transformIndex, clone.transform);
            }
            Transform sourceTransform = source.transform;
            for (int i = 0; i < sourceTransform.childCount; i++)
            {
                CloneObjects(sourceTransform.GetChild(i).gameObject, clone.transform, map, pairs);
            }
            return clone;
        }

        private static Object CreateObject(Type type)
        {
            try
            {
                return (Object)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        #region Serialized fields

#pragma warning disable SYSLIB0050 // Unity's serializer keys on the [Serializable] and [NonSerialized] metadata.
        internal static bool IsSerializedField(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.Attributes.HasFlag(FieldAttributes.NotSerialized))
            {
                return false;
            }
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(field.FieldType, 0);
        }

        internal static bool IsSerializableType(Type type, int depth)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (depth == 0 && type.IsArray && type.GetArrayRank() == 1)
            {
                return IsSerializableType(type.GetElementType(), depth + 1);
            }
            if (depth == 0 && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0], depth + 1);
            }
            return IsSerializableRecord(type);
        }

        /// A [Serializable] class or struct of the game or of the stand-ins (not a delegate or a framework collection).
        internal static bool IsSerializableRecord(Type type)
        {
            if (type.IsArray || type.IsAbstract || type.IsInterface || typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            if (type.Assembly == typeof(object).Assembly || (type.Namespace != null && type.Namespace.StartsWith("System", StringComparison.Ordinal)))
            {
                return false;
            }
            return type.Attributes.HasFlag(TypeAttributes.Serializable);
        }
#pragma warning restore SYSLIB0050

        /// Serialized fields of the type and its bases, engine base classes included (their state is in [SerializeField] fields).
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            var fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    if (IsSerializedField(field))
                    {
                        fields.Add(field);
                    }
                }
            }
            cached = fields.ToArray();
            fieldCache[type] = cached;
            return cached;
        }

        internal static void CopySerializedFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), field.FieldType, map, 0));
            }
        }

        private static object CopyValue(object value, Type declaredType, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy, even when its type is a [Serializable] class;
            // Unity's serializer gives such a field a new instance in the clone instead.
            if (value == null)
            {
                return null;
            }
            if (value is Object reference)
            {
                return map.TryGetValue(reference, out Object mapped) ? mapped : reference;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            if (depth > MaxDepth)
            {
                return null;
            }
            if (type.IsArray)
            {
                var source = (Array)value;
                Type elementType = type.GetElementType();
                Array copy = Array.CreateInstance(elementType, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), elementType, map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, elementType, map, depth + 1));
                }
                return copy;
            }
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly && SerializedFields(type).Length == 0)
            {
                return value;
            }
            // The record is rebuilt from the value's runtime type, so a subclass instance stays a
            // subclass in the copy; Unity's serializer, without SerializeReference, stores a plain
            // [Serializable] field by its declared type and drops the subclass part.
            if (IsSerializableRecord(type))
            {
                object copy = CreateRecord(type);
                foreach (FieldInfo field in SerializedFields(type))
                {
                    field.SetValue(copy, CopyValue(field.GetValue(value), field.FieldType, map, depth + 1));
                }
                return copy;
            }
            return type.IsValueType ? value : null;
        }

        /// A fresh instance of a plain serialized class or struct (its constructor runs when it has a parameterless one).
        internal static object CreateRecord(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        #endregion
    }
}
