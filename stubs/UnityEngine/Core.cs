// Stand-in of the Unity engine: objects, game objects, components, transforms, messages, coroutines, time and
// the inspector attributes. The engine's own loop lives in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives only the name; Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Instantiate(original, parent, true, position, rotation);
        }

        static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            // An Object that is neither a GameObject nor a Component, such as a
            // RuntimeAnimatorController, also ends here and throws, while Unity copies such
            // assets.
            if (source == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Cloner.Copy(source, parent, placed, position, rotation, out Dictionary<Object, Object> map);
            return (T)map[original];
        }

        /// <summary>Every loaded component of the type on an object active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are found: FindObjectsOfType<GameObject>() gives an empty array
            // here, whereas Unity returns the active game objects.
            List<T> found = new List<T>();
            foreach (GameObject gameObject in EngineHost.objects.ToArray())
                if (gameObject.activeInHierarchy)
                    found.AddRange(gameObject.GetComponents<T>());
            return found.ToArray();
        }

        /// <summary>Destroys the object at the end of this frame, or t seconds from now.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
                EngineHost.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        string objectTag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            EngineHost.objects.Add(this);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            if (register)
                EngineHost.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity rejects a tag that is not defined in
        /// its tag manager; CompareTag likewise just compares strings.
        /// </summary>
        public string tag { get { return objectTag; } set { objectTag = value; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string tag) { return objectTag == tag; }

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                EngineHost.ActivationChanged(this, !was);
        }

        /// <summary>
        /// T must have a public parameterless constructor here, a constraint Unity's
        /// AddComponent&lt;T&gt; does not have.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            Cloner.InitSerializedFields(component, 0);
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
                EngineHost.Wake(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found && !component.destroyed)
                    return found;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
                if (component is T t && !component.destroyed)
                    found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(GetComponents<T>());
                foreach (Transform child in transform.children)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }

        /// <summary>Calls the method of this name on every MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                    EngineHost.Send(behaviour, methodName, value == null ? new object[0] : new[] { value });
        }

        /// <summary>Finds an active game object by name.</summary>
        public static GameObject Find(string name)
        {
            // Compares whole names only: unlike Unity, a name with '/' is not read as a path
            // through the hierarchy.
            foreach (GameObject gameObject in EngineHost.objects)
                if (gameObject.name == name && gameObject.activeInHierarchy && !gameObject.destroyed)
                    return gameObject;
            return null;
        }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            if (activeInHierarchy)
                EngineHost.ActivationChanged(this, false);
            foreach (Component component in components)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                    EngineHost.Send(behaviour, "OnDestroy");
                component.destroyed = true;
            }
            if (transform.parent != null)
                transform.parent.children.Remove(transform);
            destroyed = true;
            EngineHost.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string tag) { return owner.CompareTag(tag); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            if (this is Behaviour behaviour && behaviour.enabled && owner.activeInHierarchy && this is MonoBehaviour)
                EngineHost.Send((MonoBehaviour)this, "OnDisable");
            if (this is MonoBehaviour mono && mono.awoken)
                EngineHost.Send(mono, "OnDestroy");
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
                    EngineHost.Send(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(routine, this);
            coroutines.Add(coroutine);
            coroutine.MoveNext();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.finished = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in coroutines)
                if (coroutine.routine == routine)
                    coroutine.finished = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines)
                coroutine.finished = true;
            coroutines.Clear();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator routine;
        readonly MonoBehaviour owner;
        internal bool finished;
        float resumeTime;
        Coroutine waitingFor;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            this.routine = routine;
            this.owner = owner;
        }

        /// <summary>Resumes the routine if what it waits for is over; false once it has ended.</summary>
        internal bool Step()
        {
            if (finished)
                return false;
            if (Time.time < resumeTime || (waitingFor != null && !waitingFor.finished))
                return true;
            return MoveNext();
        }

        internal bool MoveNext()
        {
            waitingFor = null;
            try
            {
                if (!routine.MoveNext())
                    finished = true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                finished = true;
            }
            if (finished)
                return false;
            if (routine.Current is WaitForSeconds wait)
                resumeTime = Time.time + wait.seconds;
            else if (routine.Current is Coroutine other)
                waitingFor = other;
            else if (routine.Current is IEnumerator nested)
                waitingFor = owner.StartCoroutine(nested);
            return true;
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = Normalize(value); } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public Transform GetChild(int index) { return children[index]; }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                // Only position and rotation are kept; Unity also changes the local scale so that
                // the world scale stays, which this stub leaves as it is.
                position = worldPosition;
                rotation = worldRotation;
            }
            if (was != gameObject.activeInHierarchy)
                EngineHost.ActivationChanged(gameObject, !was);
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(scale, point);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 local = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRot * Quaternion.Euler(eulers);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
                rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        public int GetSiblingIndex()
        {
            // A root object gives 0 here, while Unity gives its index among the scene's root
            // objects.
            return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
        }

        static Quaternion Normalize(Quaternion q)
        {
            float length = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return length > 0f ? new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length) : Quaternion.identity;
        }
    }

    public static class Time
    {
        internal static float currentTime;
        internal static float scale = 1f;

        public static float time { get { return currentTime; } }
        /// <summary>
        /// A fixed 0.02 times the time scale, unlike Unity, whose deltaTime is the measured length
        /// of the last frame.
        /// </summary>
        public static float deltaTime { get { return fixedDeltaTime * scale; } }
        /// <summary>
        /// Always 0.02 and read-only here; in Unity 0.02 is only the default and the property can
        /// be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get { return scale; } set { scale = value; } }
    }

    /// <summary>Copies game objects for Instantiate and fills serialized fields as Unity's serializer leaves them.</summary>
    static class Cloner
    {
        internal static bool IsSerialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsNotSerialized
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), true));
        }

        static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)
                && !typeof(Delegate).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
                && !(type.Namespace ?? "").StartsWith("System") && type.GetConstructor(Type.EmptyTypes) != null;
        }

        static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return field;
        }

        /// <summary>Serialized strings, lists, arrays and serializable classes start non-null.</summary>
        internal static void InitSerializedFields(object target, int depth)
        {
            // Nesting stops after eight levels (depth 0 to 7); Unity's serializer goes to a depth
            // of ten.
            if (depth > 7 || target.GetType().Assembly == typeof(Object).Assembly)
                return;
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                if (!IsSerialized(field) || field.GetValue(target) != null)
                    continue;
                Type type = field.FieldType;
                if (type == typeof(string))
                    field.SetValue(target, "");
                else if (type.IsArray)
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (IsList(type) || IsSerializableClass(type))
                {
                    object value = Activator.CreateInstance(type);
                    field.SetValue(target, value);
                    if (!IsList(type))
                        InitSerializedFields(value, depth + 1);
                }
            }
        }

        internal static GameObject Copy(GameObject source, Transform parent, bool placed, Vector3 position, Quaternion rotation, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            List<GameObject> copies = new List<GameObject>();
            GameObject root = CreateCopies(source, map, copies);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component component)
                    CopyFields(component, pair.Value, map, component.GetType().Assembly == typeof(Object).Assembly, 0);
            Transform transform = root.transform;
            transform.parentTransform = parent;
            if (parent != null)
                parent.children.Add(transform);
            if (placed)
            {
                transform.position = position;
                transform.rotation = rotation;
            }
            else if (parent == null)
            {
                transform.localPosition = source.transform.position;
                transform.localRotation = source.transform.rotation;
            }
            EngineHost.objects.AddRange(copies);
            if (root.activeInHierarchy)
                EngineHost.ActivationChanged(root, true);
            return root;
        }

        static GameObject CreateCopies(GameObject source, Dictionary<Object, Object> map, List<GameObject> copies)
        {
            GameObject copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
            copy.active = source.activeSelf;
            map[source] = copy;
            copies.Add(copy);
            foreach (Component component in source.components)
            {
                if (component.destroyed)
                    continue;
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                if (component is Behaviour behaviour)
                    ((Behaviour)clone).isEnabled = behaviour.enabled;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
                CreateCopies(child.gameObject, map, copies);
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, bool all, int depth)
        {
            foreach (FieldInfo field in Fields(source.GetType()))
            {
                if (field.IsStatic || field.DeclaringType == typeof(Object) || field.DeclaringType == typeof(Component)
                    || field.DeclaringType == typeof(MonoBehaviour))
                    continue;
                if (all ? !field.IsInitOnly || IsList(field.FieldType) : IsSerialized(field))
                {
                    object value = CopyValue(field.GetValue(source), map, all, depth);
                    if (field.IsInitOnly)
                    {
                        System.Collections.IList list = (System.Collections.IList)field.GetValue(target);
                        list.Clear();
                        foreach (object item in (System.Collections.IList)value)
                            list.Add(item);
                    }
                    else
                        field.SetValue(target, value);
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool all, int depth)
        {
            // Past depth 7 the value is returned as it is, so a deeper array, list or serializable
            // class is shared by original and copy rather than copied.
            if (value == null || depth > 7)
                return value;
            if (value is Object obj)
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CopyValue(source.GetValue(i), map, all, depth + 1), i);
                return copy;
            }
            if (IsList(type))
            {
                System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (object item in (System.Collections.IList)value)
                    copy.Add(CopyValue(item, map, all, depth + 1));
                return copy;
            }
            if (IsSerializableClass(type))
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map, all || type.Assembly == typeof(Object).Assembly, depth + 1);
                return copy;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    /// <summary>
    /// Only a marker here: AddComponent never reads it, so no required component is added, unlike
    /// Unity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
