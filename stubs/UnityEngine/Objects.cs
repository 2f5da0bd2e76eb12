// Stand-in for the Unity engine (UnityEngine): plain working members that the game's scripts call; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of every engine object. A destroyed object compares equal to null.</summary>
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => other is Object o ? this == o : (other == null && destroyed);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float delay) => Engine.ScheduleDestroy(obj, delay);

        public static void DestroyObject(Object obj) => Destroy(obj, 0f);

        public static void DestroyObject(Object obj, float delay) => Destroy(obj, delay);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go)
                return (T)CloneGameObject(go, parent);
            if (original is Component c)
            {
                var map = Cloner.CloneTree(c.gameObject, parent);
                return (T)map[c];
            }
            var plain = (Object)((Object)original).MemberwiseClone();
            plain.name = original.name + "(Clone)";
            return (T)plain;
        }

        private static Object CloneGameObject(GameObject go, Transform parent) => Cloner.CloneTree(go, parent)[go];

        /// <summary>Called when the object is destroyed for real.</summary>
        internal virtual void DestroyNow()
        {
            destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        private Transform ownTransform;

        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            Engine.RegisterGameObject(this);
            if (withTransform)
            {
                // Every object made here gets a RectTransform, while Unity gives a new GameObject
                // a plain Transform.
                var t = new RectTransform();
                AttachComponent(t);
            }
        }

        public Transform transform => ownTransform;

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active) return false;
                var p = ownTransform?.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.RefreshTree(this);
        }

        public static GameObject Find(string name)
        {
            // Only the exact name is compared, so a path such as "Parent/Child" matches only an
            // object literally named that way, whereas Unity's Find treats a slash as a hierarchy
            // path.
            foreach (var go in Engine.AllGameObjects())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            c.RefreshState();
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.owner = this;
            if (c is Transform t && ownTransform == null) ownTransform = t;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.RegisterBehaviour(mb);
        }

        internal void DetachComponent(Component c)
        {
            components.Remove(c);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (!c.destroyed && c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            foreach (var go in Walk(this))
            {
                if (!go.activeInHierarchy) continue;
                var c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            foreach (var go in Walk(this))
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                    if (!c.destroyed && c is T t) result.Add(t);
            }
            return result.ToArray();
        }

        /// <summary>This object and every descendant, depth first.</summary>
        internal static IEnumerable<GameObject> Walk(GameObject root)
        {
            yield return root;
            if (root.ownTransform == null) yield break;
            foreach (var child in root.ownTransform.children.ToArray())
                foreach (var go in Walk(child.gameObject))
                    yield return go;
        }

        internal void SetActiveRaw(bool value) => active = value;
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool enabledCalled;

        public GameObject gameObject => owner;

        public Transform transform => owner?.transform;

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public Component GetComponent(Type type) => owner.GetComponent(type);

        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);

        internal virtual bool IsEnabledSelf => true;

        /// <summary>Brings Awake/OnEnable/OnDisable in line with the object's current state.</summary>
        internal void RefreshState()
        {
            if (destroyed || owner == null) return;
            bool live = owner.activeInHierarchy;
            if (live && !awoken)
            {
                awoken = true;
                Engine.SendMessage(this, "Awake");
                if (destroyed) return;
                live = owner.activeInHierarchy;
            }
            bool shouldBeEnabled = live && IsEnabledSelf;
            if (shouldBeEnabled && !enabledCalled)
            {
                enabledCalled = true;
                Engine.SendMessage(this, "OnEnable");
            }
            else if (!shouldBeEnabled && enabledCalled)
            {
                enabledCalled = false;
                Engine.SendMessage(this, "OnDisable");
            }
            if (!live && this is MonoBehaviour mb) Engine.StopCoroutinesOf(mb);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (enabledCalled)
            {
                enabledCalled = false;
                Engine.SendMessage(this, "OnDisable");
            }
            if (awoken) Engine.SendMessage(this, "OnDestroy");
            if (this is MonoBehaviour mb) Engine.StopCoroutinesOf(mb);
            owner?.DetachComponent(this);
            destroyed = true;
        }

        internal Component CloneRaw()
        {
            var c = (Component)MemberwiseClone();
            c.awoken = false;
            c.enabledCalled = false;
            c.destroyed = false;
            if (c is MonoBehaviour mb) mb.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken) RefreshState();
            }
        }

        internal override bool IsEnabledSelf => isEnabled;

        public bool isActiveAndEnabled => isEnabled && owner != null && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            var routine = m.Invoke(this, null) as IEnumerator;
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.methodName == methodName);

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.root == routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);

        public void StopAllCoroutines() => Engine.StopCoroutinesOf(this);
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
            }
            Engine.RefreshTree(gameObject);
        }

        internal void DetachRaw()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        internal void AttachRaw(Transform newParent)
        {
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetAsLastSibling()
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            var list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public int GetSiblingIndex() => parentTransform == null ? 0 : parentTransform.children.IndexOf(this);

        public Vector3 position
        {
            // World position is the parent's position plus the local position, ignoring the
            // parent's rotation and scale, unlike Unity, which applies both; for example, a parent
            // at (10,0,0) rotated 90 degrees with a child at local (1,0,0) gives (11,0,0) here.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        internal Transform CloneTransform()
        {
            var t = (Transform)CloneRaw();
            t.children = new List<Transform>();
            t.parentTransform = null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>Anchored position is kept as the x and y of the local position.</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>Copies a GameObject hierarchy for Instantiate, remapping references inside it.</summary>
    internal static class Cloner
    {
        internal static Dictionary<Object, Object> CloneTree(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copies = new List<Component>();
            var root = CopyObject(original, map, copies);
            root.name = original.name + "(Clone)";
            foreach (var c in copies) RemapFields(c, map);
            if (parent != null) root.transform.AttachRaw(parent);
            foreach (var go in GameObject.Walk(root))
                foreach (var c in go.components.ToArray())
                    c.RefreshState();
            return map;
        }

        private static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map, List<Component> copies)
        {
            var go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.SetActiveRaw(src.activeSelf);
            map[src] = go;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                var copy = c is Transform t ? t.CloneTransform() : c.CloneRaw();
                go.AttachComponent(copy);
                map[c] = copy;
                copies.Add(copy);
            }
            foreach (var child in src.transform.children.ToArray())
            {
                var childCopy = CopyObject(child.gameObject, map, copies);
                childCopy.transform.AttachRaw(go.transform);
            }
            return go;
        }

        private static void RemapFields(object target, Dictionary<Object, Object> map)
        {
            for (var type = target.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Transform)) continue;
                    var v = f.GetValue(target);
                    var nv = Remap(v, map);
                    if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
                }
            }
        }

        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var m) ? m : o;
                case Array arr:
                    var newArr = (Array)arr.Clone();
                    for (int i = 0; i < newArr.Length; i++)
                        if (newArr.GetValue(i) is Object e && map.TryGetValue(e, out var me)) newArr.SetValue(me, i);
                    return newArr;
                case UnityEngine.Events.UnityEventBase ev:
                    return ev.CopyForClone();
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v)
                    list.Add(e is Object o && map.TryGetValue(o, out var me) ? me : e);
                return list;
            }
            return v;
        }
    }
}
