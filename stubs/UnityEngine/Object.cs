// Stand-in for the Unity engine, not the engine: objects, game objects, components and the copies
// that Instantiate makes, enough for the game's scripts to run headless under EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component component ? component.gameObject.name : m_Name; }
            set
            {
                if (this is Component component)
                {
                    component.gameObject.name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public static void Destroy(Object _object)
        {
            EngineLoop.Destroy(_object, 0f);
        }

        public static void Destroy(Object _object, float _time)
        {
            EngineLoop.Destroy(_object, _time);
        }

        public static void DontDestroyOnLoad(Object _target)
        {
            GameObject gameObject = _target as GameObject ?? ((Component)_target).gameObject;
            // The root of the hierarchy is always kept here, while Unity applies DontDestroyOnLoad
            // only to root objects and warns for the others.
            gameObject.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T _original) where T : Object
        {
            return Copy(_original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T _original, Transform _parent) where T : Object
        {
            return Copy(_original, _parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object
        {
            return Copy(_original, null, true, _position, _rotation);
        }

        /// <summary>
        /// Copies the whole hierarchy: every component is a new instance (its field initializers run)
        /// that takes the serialized fields of the original, with references into the hierarchy
        /// pointed at the copies. The copy wakes at once unless a scene is being built.
        /// </summary>
        static T Copy<T>(T _original, Transform _parent, bool _placed, Vector3 _position, Quaternion _rotation) where T : Object
        {
            GameObject source = _original as GameObject ?? ((Component)(Object)_original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            EngineLoop.suppressWake++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                copy.transform.SetParent(_parent, false);
                if (_placed)
                {
                    copy.transform.position = _position;
                    copy.transform.rotation = _rotation;
                }
            }
            finally
            {
                EngineLoop.suppressWake--;
            }
            EngineLoop.WakeTree(copy);
            return (T)map[_original];
        }

        static GameObject CopyTree(GameObject _source, Dictionary<Object, Object> _map)
        {
            Transform from = _source.transform;
            GameObject copy = from is RectTransform ? new GameObject(_source.name, typeof(RectTransform)) : new GameObject(_source.name);
            copy.tag = _source.tag;
            copy.SetActive(_source.activeSelf);
            copy.transform.localPosition = from.localPosition;
            copy.transform.localRotation = from.localRotation;
            copy.transform.localScale = from.localScale;
            // Of the RectTransform's layout, only anchoredPosition is carried to the copy, while
            // Unity copies all of it, including the anchors and size.
            if (from is RectTransform rect)
            {
                ((RectTransform)copy.transform).anchoredPosition = rect.anchoredPosition;
            }
            _map[_source] = copy;
            _map[from] = copy.transform;
            foreach (Component component in _source.components)
            {
                if (!(component is Transform))
                {
                    _map[component] = copy.AddComponent(component.GetType());
                }
            }
            foreach (Transform child in from.children.ToArray())
            {
                CopyTree(child.gameObject, _map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Object _from, Object _to, Dictionary<Object, Object> _map)
        {
            for (Type type = _from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields marked NonSerialized are copied too, while Unity's clone gives
                    // them their initial values.
                    bool serialized = (field.IsPublic && !field.IsInitOnly) || field.IsDefined(typeof(SerializeField));
                    if (serialized && !(field.FieldType.IsArray && field.FieldType.GetArrayRank() > 1))
                    {
                        field.SetValue(_to, CopyValue(field.GetValue(_from), _map));
                    }
                }
            }
        }

        static object CopyValue(object _value, Dictionary<Object, Object> _map)
        {
            if (_value is Object unityObject)
            {
                return _map.TryGetValue(unityObject, out Object copy) ? copy : unityObject;
            }
            if (_value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), _map), i);
                }
                return copy;
            }
            if (_value is IList list && _value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(_value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, _map));
                }
                return copy;
            }
            if (_value is UnityEventBase unityEvent)
            {
                return unityEvent.Copy(_map);
            }
            // Other values, instances of plain serializable classes among them, are shared by
            // reference with the original, while Unity gives the clone its own deep copy.
            return _value;
        }

        public static bool operator ==(Object _a, Object _b)
        {
            bool aNull = IsNull(_a);
            bool bNull = IsNull(_b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b)
        {
            return !(_a == _b);
        }

        public static implicit operator bool(Object _object)
        {
            return !IsNull(_object);
        }

        static bool IsNull(Object _object)
        {
            return ReferenceEquals(_object, null) || _object.destroyed;
        }

        public override bool Equals(object _other)
        {
            return ReferenceEquals(this, _other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Only the name is returned, while Unity adds the type in brackets after it.
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal bool kept;
        bool m_Active = true;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public GameObject(string _name, params Type[] _components)
        {
            name = _name;
            isAsset = EngineLoop.buildingAssets;
            transform = (Transform)AddComponent(Array.IndexOf(_components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            if (!isAsset)
            {
                EngineLoop.objects.Add(this);
            }
            foreach (Type type in _components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool _value)
        {
            if (m_Active != _value)
            {
                bool wasActive = activeInHierarchy;
                m_Active = _value;
                EngineLoop.ActiveChanged(this, wasActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type _type)
        {
            Component component = (Component)Activator.CreateInstance(_type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour behaviour)
            {
                EngineLoop.WakeComponent(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject _gameObject, List<T> _found)
        {
            if (_gameObject.activeInHierarchy)
            {
                foreach (Component component in _gameObject.components)
                {
                    if (component is T item)
                    {
                        _found.Add(item);
                    }
                }
                foreach (Transform child in _gameObject.transform.children)
                {
                    Collect(child.gameObject, _found);
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                T found = current.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// Calls the named message on every enabled script of this object, as the engine does for
        /// OnMouseDown when the pointer goes down on its collider.
        /// </summary>
        public void SendMessage(string _methodName)
        {
            // A message that no script receives passes silently here, while Unity by default logs
            // an error for it.
            Broadcast(_methodName);
        }

        internal void Broadcast(string _name, params object[] _arguments)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour.onEnabled)
                {
                    EngineLoop.Send(behaviour, _name, _arguments);
                }
            }
        }

        /// <summary>
        /// Sees the active objects of the loaded scene and those kept by DontDestroyOnLoad.
        /// </summary>
        public static GameObject Find(string _name)
        {
            foreach (GameObject gameObject in EngineLoop.objects)
            {
                // Only the object's own name is compared, while Unity also takes a path of names
                // separated by slashes.
                if (gameObject.name == _name && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    /// <summary>
    /// A component that receives the engine's messages (Awake, OnEnable, Start, Update, OnDisable).
    /// </summary>
    public class Behaviour : Component
    {
        /// <summary>
        /// There is no enabled property here, so a script switches on and off only with its game
        /// object's activity, not on its own as in Unity.
        /// </summary>
        internal bool awoken;
        internal bool onEnabled;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            return EngineLoop.StartCoroutine(this, _routine);
        }

        public Coroutine StartCoroutine(string _methodName)
        {
            MethodInfo method = EngineLoop.FindMessage(GetType(), _methodName, 0);
            // A name with no matching method ends in an exception here, while Unity logs an error
            // that the coroutine couldn't be started.
            return StartCoroutine((IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null));
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this);
        }

        public static void print(object _message)
        {
            Debug.Log(_message);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // No Awake or OnEnable is sent to the new instance here, while Unity sends both when
            // it creates one.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int _minLines, int _maxLines)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public static class Debug
    {
        public static void Log(object _message)
        {
            Console.WriteLine(_message);
        }
    }
}
