// Stand-in for the engine's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour. Objects live in the stand-in's scene (see Engine.cs), which calls their life cycle
// methods by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Object
    {
        internal bool destroyed;
        internal bool pendingDestroy;

        public virtual string name { get; set; }

        // A destroyed object tests false, as in the engine.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        // A destroyed object equals null, as in the engine (a singleton's "instance == null" after
        // its scene is gone).
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a;
            bool bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static Object Instantiate(Object original)
        {
            if (ReferenceEquals(original, null))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only a GameObject or a Component can be copied here: any other Object fails this
            // cast and throws, whereas Unity also instantiates other objects such as assets.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component clone = pair.Value as Component;
                if (clone != null)
                {
                    RemapReferences(clone, map);
                }
            }
            Engine.Wake(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name exactly, whereas Unity adds "(Clone)" to the name
            // of the copied root object.
            GameObject go = new GameObject(source.name, false);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelf = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParentLocal(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // As the engine does, a copy is a new component that takes the original's public
                // (serialized) fields; its other fields keep their initial values.
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                // Fields are copied only if public, and by reference. So a private field marked
                // for serialization keeps its initial value, a public array or list is shared by
                // original and copy, and a public field of a type Unity does not serialize, such
                // as a Dictionary, is copied too. Unity instead copies serialized private fields,
                // gives the copy its own arrays and lists, and skips fields it cannot serialize.
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    f.SetValue(clone, f.GetValue(c));
                }
                if (c is Behaviour)
                {
                    ((Behaviour)clone).enabled = ((Behaviour)c).enabled;
                }
                clone.go = go;
                go.components.Add(clone);
                Engine.Register(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        // References between the copied objects point at the copies.
        static void RemapReferences(Component clone, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in clone.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Object value = f.GetValue(clone) as Object;
                Object mapped;
                if (value != null && map.TryGetValue(value, out mapped))
                {
                    f.SetValue(clone, mapped);
                }
            }
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // A target that is neither a GameObject nor a Component fails this cast and throws
            // here, whereas Unity accepts any Object.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Engine.Components())
            {
                if (type.IsInstanceOfType(c) && c.gameObject.activeSelf)
                {
                    return c;
                }
            }
            return null;
        }

        // The array's element type is the one asked for, so callers may cast it with "as T[]".
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Component> found = new List<Component>();
            foreach (Component c in Engine.Components())
            {
                if (type.IsInstanceOfType(c) && c.gameObject.activeSelf)
                {
                    found.Add(c);
                }
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result.SetValue(found[i], i);
            }
            return (Object[])result;
        }

        public override string ToString()
        {
            // Only the short type name is shown here, whereas Unity prints the full name with its
            // namespace, as in "Cube (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        internal bool isAsset;
        internal bool activeSelf = true;
        Transform trans;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset || Engine.loadingAssets;
            trans = new Transform();
            trans.go = this;
            components.Add(trans);
            if (!isAsset)
            {
                Engine.Register(this);
            }
        }

        public Transform transform
        {
            get { return trans; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        // The engine's 3.x flag: it activates or deactivates this object only.
        public bool active
        {
            get { return activeSelf; }
            set { Engine.SetActive(this, value); }
        }

        public void SetActiveRecursively(bool state)
        {
            Engine.SetActive(this, state);
            foreach (Transform child in trans.children.ToArray())
            {
                child.gameObject.SetActiveRecursively(state);
            }
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (!isAsset)
            {
                Engine.Register(c);
                Engine.Wake(c);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            return AddComponent(Engine.FindType(className));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == type && !c.destroyed)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public Component GetComponentInChildren(Type type)
        {
            if (!activeSelf)
            {
                return null;
            }
            Component c = GetComponent(type);
            if (c != null)
            {
                return c;
            }
            foreach (Transform child in trans.children)
            {
                c = child.gameObject.GetComponentInChildren(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.Deliver(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object value)
        {
            BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Broadcast(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        bool Broadcast(string methodName, object value)
        {
            if (!activeSelf)
            {
                return false;
            }
            bool received = Engine.Deliver(this, methodName, value);
            foreach (Transform child in trans.children.ToArray())
            {
                received |= child.gameObject.Broadcast(methodName, value);
            }
            return received;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.GameObjects())
            {
                // The whole argument is compared with each object's name, so a path such as
                // "Parent/Child" finds nothing here unless an object carries that exact name,
                // whereas Unity follows the path down the hierarchy.
                if (go.name == name && go.activeSelf)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, and FindWithTag then
        /// returns null, whereas Unity throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.GameObjects())
            {
                if (go.tag == tag && go.activeSelf)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }

        public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
        public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
        public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
        public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
        public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
        public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }

        public Renderer renderer { get { return go.renderer; } }
        public AudioSource audio { get { return go.audio; } }
        public Camera camera { get { return go.camera; } }
        public Collider collider { get { return go.collider; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public GUITexture guiTexture { get { return go.guiTexture; } }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentT;
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 lossyScale
        {
            get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
        }

        public Vector3 position
        {
            get
            {
                if (parentT == null)
                {
                    return localPos;
                }
                return parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPos);
            }
            set
            {
                if (parentT == null)
                {
                    localPos = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
                Vector3 s = parentT.lossyScale;
                localPos = new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
            }
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        // Setting the parent keeps the object where it is in the world, as the engine does.
        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                SetParentLocal(value);
                position = pos;
                // Only world position and rotation are restored; localScale is left as it was, so
                // under a scaled parent the object's world scale changes, whereas Unity also
                // adjusts the scale to keep the world scale.
                rotation = rot;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            parentT = value;
            if (parentT != null)
            {
                parentT.children.Add(this);
            }
        }

        public Transform root
        {
            get { return parentT == null ? this : parentT.root; }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localRot = localRot * Quaternion.Euler(eulerAngles);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRot = localRot * Quaternion.AngleAxis(angle, axis);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableSent;
        internal List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.Key == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.stack.Push(routine);
            coroutines.Add(co);
            Engine.Step(this, co);
            return co;
        }
    }
}
