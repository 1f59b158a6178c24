// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour and MonoBehaviour.
// A destroyed object compares equal to null, as in Unity; the lifecycle is run by Host.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other is null && destroyed; }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) { Host.Destroy(obj); }

        public static void DontDestroyOnLoad(Object obj) { Host.Keep(obj); }

        /// <summary>
        /// Only a GameObject original is passed on: the as cast turns a component original into
        /// null, whereas Unity clones the component's object and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)Host.Clone(original as GameObject, parent, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Host.Clone(original as GameObject, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)(Object)Host.Clone(original as GameObject, parent, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while a plain GameObject in Unity gets a
            // Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy) Host.Activate(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T found && !c.destroyed) return found;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.ActiveChanged(this, !was);
        }

        /// <summary>
        /// Any tag string is accepted: a tag that no active object carries gives null, whereas
        /// Unity throws for a tag missing from its tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject o in Host.objects) if (o.tag == tag && o.activeInHierarchy) return o;
            return null;
        }

        /// <summary>The first active object with this name; "Parent/Child" names the parents too.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            return Host.objects.Find(o =>
            {
                if (!o.activeInHierarchy) return false;
                Transform t = o.transform;
                for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
                    if (t is null || t.gameObject.name != path[i]) return false;
                return true;
            });
        }

        /// <summary>
        /// No tag list is checked here either, so an unknown tag gives an empty array instead of
        /// Unity's exception.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        /// <summary>Calls the named method on every component of this object that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A message that no component takes is dropped without a word, whereas Unity's
            // SendMessage logs an error by default when there is no receiver.
            foreach (Component c in components.ToArray())
            {
                MethodInfo method = Host.Method(c.GetType(), methodName);
                if (method != null && !c.destroyed) method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour script && gameObject.activeInHierarchy)
                {
                    if (value) Host.Activate(script); else Host.Deactivate(script, false);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null));
        }

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
    }

    public sealed class Coroutine { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
