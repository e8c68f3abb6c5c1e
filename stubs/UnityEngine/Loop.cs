// Stand-in for the Unity engine, not the engine: the host's side of it. EngineLoop steps frames
// (scene load, wake-ups, Start, triggers, Update, coroutines, destroys) at a fixed time step;
// SceneManager loads scenes that the host registers by name with the code that builds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Seconds of game time in one frame; Time.deltaTime reads it.
        /// </summary>
        public const float step = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, double time)> timedDestroys = new List<(Object, double)>();
        static readonly List<Object> destroys = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool building;
        internal static bool buildingAssets;
        internal static int suppressWake;
        internal static int frame;

        internal static double time
        {
            get { return frame * (double)step; }
        }

        /// <summary>
        /// Builds prefabs and other assets: the game objects made inside live outside any scene,
        /// get no messages and are only ever copied by Instantiate.
        /// </summary>
        public static void BuildAssets(Action _build)
        {
            buildingAssets = true;
            try
            {
                _build();
            }
            finally
            {
                buildingAssets = false;
            }
        }

        public static void Step()
        {
            frame++;
            SceneManager.LoadPending();
            foreach (Behaviour behaviour in LiveBehaviours())
            {
                if (behaviour.onEnabled && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Physics.SendTriggers();
            foreach (Behaviour behaviour in LiveBehaviours())
            {
                if (behaviour.onEnabled && behaviour.started)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.stopped && frame >= coroutine.resumeFrame && time >= coroutine.resumeTime - 1e-6)
                {
                    Advance(coroutine);
                }
            }
            foreach ((Object target, double at) in timedDestroys.ToArray())
            {
                if (time >= at - 1e-6)
                {
                    timedDestroys.Remove((target, at));
                    destroys.Add(target);
                }
            }
            foreach (Object target in destroys.ToArray())
            {
                DestroyNow(target);
            }
            destroys.Clear();
        }

        public static void Run(float _seconds)
        {
            int frames = (int)Math.Round(_seconds / step);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>
        /// Clears the whole world: every object is destroyed (OnDisable runs), pending work is
        /// dropped and the clock, input and shader globals start again.
        /// </summary>
        public static void Reset()
        {
            DestroyScene(true);
            coroutines.Clear();
            timedDestroys.Clear();
            destroys.Clear();
            SceneManager.pending = null;
            Physics.overlaps.Clear();
            Input.mousePosition = Vector3.zero;
            Input.touches = new Touch[0];
            Shader.globals.Clear();
            frame = 0;
        }

        static List<Behaviour> LiveBehaviours()
        {
            List<Behaviour> found = new List<Behaviour>();
            foreach (GameObject gameObject in objects.ToArray())
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is Behaviour behaviour)
                    {
                        found.Add(behaviour);
                    }
                }
            }
            return found;
        }

        internal static MethodInfo FindMessage(Type _type, string _name, int _parameters)
        {
            if (!messages.TryGetValue((_type, _name, _parameters), out MethodInfo found))
            {
                for (Type type = _type; type != null && found == null; type = type.BaseType)
                {
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name == _name && method.GetParameters().Length == _parameters)
                        {
                            found = method;
                        }
                    }
                }
                messages[(_type, _name, _parameters)] = found;
            }
            return found;
        }

        /// <summary>
        /// Calls a message on the most derived class that declares it, private ones included.
        /// </summary>
        internal static void Send(Behaviour _behaviour, string _name, params object[] _arguments)
        {
            MethodInfo method = FindMessage(_behaviour.GetType(), _name, _arguments.Length);
            if (method != null && !_behaviour.destroyed)
            {
                // An exception thrown by a message leaves Step here and stops the rest of the
                // frame, while Unity logs it and goes on with the other scripts.
                method.Invoke(_behaviour, BindingFlags.DoNotWrapExceptions, null, _arguments, null);
            }
        }

        static bool Live(GameObject _gameObject)
        {
            return !_gameObject.isAsset && !_gameObject.destroyed && !building && suppressWake == 0 && _gameObject.activeInHierarchy;
        }

        internal static void WakeComponent(Behaviour _behaviour)
        {
            if (Live(_behaviour.gameObject))
            {
                if (!_behaviour.awoken)
                {
                    _behaviour.awoken = true;
                    Send(_behaviour, "Awake");
                }
                if (!_behaviour.onEnabled && _behaviour.gameObject.activeInHierarchy)
                {
                    _behaviour.onEnabled = true;
                    Send(_behaviour, "OnEnable");
                }
            }
        }

        internal static void WakeObject(GameObject _gameObject)
        {
            foreach (Component component in _gameObject.components.ToArray())
            {
                if (component is Behaviour behaviour)
                {
                    WakeComponent(behaviour);
                }
            }
        }

        internal static void WakeTree(GameObject _gameObject)
        {
            if (Live(_gameObject))
            {
                WakeObject(_gameObject);
                foreach (Transform child in _gameObject.transform.children.ToArray())
                {
                    WakeTree(child.gameObject);
                }
            }
        }

        static void SleepTree(GameObject _gameObject)
        {
            foreach (Component component in _gameObject.components.ToArray())
            {
                if (component is Behaviour behaviour)
                {
                    StopCoroutines(behaviour);
                    if (behaviour.onEnabled)
                    {
                        behaviour.onEnabled = false;
                        Send(behaviour, "OnDisable");
                    }
                }
            }
            foreach (Transform child in _gameObject.transform.children.ToArray())
            {
                SleepTree(child.gameObject);
            }
        }

        internal static void ActiveChanged(GameObject _gameObject, bool _wasActive)
        {
            if (_gameObject.activeInHierarchy && !_wasActive)
            {
                WakeTree(_gameObject);
            }
            else if (!_gameObject.activeInHierarchy && _wasActive)
            {
                SleepTree(_gameObject);
            }
        }

        internal static void Destroy(Object _target, float _time)
        {
            if (_time > 0f)
            {
                timedDestroys.Add((_target, time + _time));
            }
            else
            {
                destroys.Add(_target);
            }
        }

        static void DestroyNow(Object _target)
        {
            if (_target.destroyed)
            {
                return;
            }
            if (_target is GameObject gameObject)
            {
                // Only OnDisable reaches the scripts of a destroyed object here; Unity also sends
                // OnDestroy, which this stub never sends.
                SleepTree(gameObject);
                gameObject.transform.SetParent(null, false);
                MarkDestroyed(gameObject);
            }
            else
            {
                // A destroyed component is only marked, so it stays in its object's component list
                // and gets no OnDisable, while Unity disables it, sends OnDestroy and removes it
                // from the object.
                _target.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject _gameObject)
        {
            foreach (Transform child in _gameObject.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (Component component in _gameObject.components)
            {
                component.destroyed = true;
            }
            _gameObject.destroyed = true;
            objects.Remove(_gameObject);
        }

        /// <summary>
        /// Destroys every root object now, those kept by DontDestroyOnLoad only when asked.
        /// </summary>
        internal static void DestroyScene(bool _keptToo)
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.transform.parent == null && (_keptToo || !gameObject.kept))
                {
                    DestroyNow(gameObject);
                }
            }
        }

        /// <summary>
        /// Wakes what a scene's code has built, once all of it is built.
        /// </summary>
        internal static void WakeScene()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (Live(gameObject))
                {
                    WakeObject(gameObject);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            if (_owner.destroyed || !_owner.gameObject.activeInHierarchy)
            {
                // Unity reports this as an error, while here it is a plain log line on the
                // console.
                Debug.Log("Coroutine couldn't be started because the game object '" + _owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(_owner, _routine);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static void Advance(Coroutine _coroutine)
        {
            if (!_coroutine.routine.MoveNext())
            {
                _coroutine.stopped = true;
                coroutines.Remove(_coroutine);
                return;
            }
            _coroutine.resumeFrame = frame + 1;
            // Every yielded value other than WaitForSeconds waits one frame, so yielding another
            // Coroutine does not wait for that coroutine to finish, as it does in Unity.
            _coroutine.resumeTime = _coroutine.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        internal static void StopCoroutines(Behaviour _owner)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == _owner)
                {
                    coroutine.stopped = true;
                    coroutines.Remove(coroutine);
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool stopped;
        internal int resumeFrame;
        internal double resumeTime;

        internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            owner = _owner;
            routine = _routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // Every frame lasts exactly step here, while Unity's deltaTime is the measured length
            // of the last frame and changes from frame to frame.
            get { return EngineLoop.step; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;

        /// <summary>
        /// What the build settings and the scene file hold: the name, and the code that builds the
        /// scene's objects.
        /// </summary>
        public static void AddScene(string _name, Action _build)
        {
            scenes[_name] = _build;
        }

        /// <summary>
        /// Takes effect at the start of the next frame.
        /// </summary>
        public static void LoadScene(string _name)
        {
            if (!scenes.ContainsKey(_name))
            {
                // Unity logs an error for a scene that is not in the build settings rather than
                // throwing.
                throw new ArgumentException("Scene '" + _name + "' is not in the build settings");
            }
            pending = _name;
        }

        internal static void LoadPending()
        {
            if (pending != null)
            {
                Action build = scenes[pending];
                pending = null;
                EngineLoop.DestroyScene(false);
                EngineLoop.building = true;
                try
                {
                    build();
                }
                finally
                {
                    EngineLoop.building = false;
                }
                EngineLoop.WakeScene();
            }
        }
    }
}
