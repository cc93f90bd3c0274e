// Stand-in of the Unity engine: the engine's own loop. The public members here exist only so that the host program
// and the tests can drive the stand-in (advance a frame, press a pointer or a key, begin a Skillz match, reset all
// state); Unity's player does this itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using SkillzSDK;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Runs one frame: Start of new behaviours, FixedUpdate, a physics step, Update, coroutines, then destruction.
        /// Behaviours and coroutines that appear during the frame wait for the next one, as in Unity.
        /// </summary>
        public static void Step()
        {
            Time.currentTime += Time.deltaTime;
            List<MonoBehaviour> behaviours = Behaviours();
            List<KeyValuePair<MonoBehaviour, Coroutine>> coroutines = new List<KeyValuePair<MonoBehaviour, Coroutine>>();
            foreach (MonoBehaviour behaviour in behaviours)
                foreach (Coroutine coroutine in behaviour.coroutines)
                    coroutines.Add(new KeyValuePair<MonoBehaviour, Coroutine>(behaviour, coroutine));
            foreach (MonoBehaviour behaviour in behaviours)
                if (!behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            if (Time.deltaTime > 0f)
            {
                foreach (MonoBehaviour behaviour in behaviours)
                    if (behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                        Send(behaviour, "FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                    Send(behaviour, "Update");
            foreach (KeyValuePair<MonoBehaviour, Coroutine> pair in coroutines)
                if (!pair.Key.destroyed && pair.Key.gameObject.activeInHierarchy && !pair.Value.Step())
                    pair.Key.coroutines.Remove(pair.Value);
            foreach (KeyValuePair<Object, float> pending in pendingDestroy.ToArray())
                if (pending.Value <= Time.time)
                {
                    pendingDestroy.Remove(pending);
                    pending.Key.DestroyNow();
                }
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += Time.fixedDeltaTime)
                Step();
        }

        /// <summary>The pointer goes down at a screen point (pixels, origin bottom left) in the next frame.</summary>
        public static void PointerDown(Vector2 position)
        {
            Input.pointerPosition = position;
            Input.pointerHeld = true;
            Input.pointerDownThisFrame = true;
        }

        public static void PointerMove(Vector2 position)
        {
            Input.pointerPosition = position;
        }

        public static void PointerUp(Vector2 position)
        {
            Input.pointerPosition = position;
            Input.pointerHeld = false;
            Input.pointerUpThisFrame = true;
        }

        /// <summary>The key is down for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.keysDownThisFrame.Add(key);
        }

        /// <summary>PlayerPrefs' table, for the host to load from and save to its file.</summary>
        public static IDictionary<string, object> Prefs { get { return PlayerPrefs.table; } }

        /// <summary>Skillz begins a match for the delegate, with these rules (or none); cash only when asked.</summary>
        public static void BeginSkillzMatch(SkillzMatchDelegate matchDelegate, Hashtable rules, bool isCash = false)
        {
            SkillzCrossPlatform.matchDelegate = matchDelegate;
            SkillzCrossPlatform.match = new Match { IsCash = isCash };
            SkillzCrossPlatform.matchRules = rules;
            SkillzCrossPlatform.matchInProgress = true;
            matchDelegate.OnMatchWillBegin(SkillzCrossPlatform.match);
        }

        /// <summary>Skillz closes and hands back to the game.</summary>
        public static void CloseSkillz()
        {
            SkillzCrossPlatform.matchInProgress = false;
            SkillzCrossPlatform.matchDelegate?.OnSkillzWillExit();
        }

        /// <summary>The final score last reported to Skillz, if any.</summary>
        public static int? SkillzFinalScore { get { return SkillzCrossPlatform.finalScore; } }

        /// <summary>The audio toolkit's current music, if any.</summary>
        public static string CurrentMusic { get { return AudioController.currentMusic; } }

        /// <summary>Destroys every object and puts the engine's and the plug-ins' state back to a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects.ToArray())
                if (gameObject.transform.parent == null)
                    gameObject.DestroyNow();
            objects.Clear();
            pendingDestroy.Clear();
            Physics.touching.Clear();
            Physics.gravity = Physics.defaultGravity;
            Time.currentTime = 0f;
            Time.scale = 1f;
            Input.pointerHeld = false;
            Input.EndFrame();
            PlayerPrefs.table.Clear();
            Random.InitState(0);
            SkillzCrossPlatform.matchDelegate = null;
            SkillzCrossPlatform.match = null;
            SkillzCrossPlatform.matchRules = null;
            SkillzCrossPlatform.matchInProgress = false;
            SkillzCrossPlatform.currentScore = null;
            SkillzCrossPlatform.finalScore = null;
            AudioController.currentMusic = null;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects.ToArray())
                foreach (Component component in gameObject.components.ToArray())
                    if (component is MonoBehaviour behaviour)
                        behaviours.Add(behaviour);
            return behaviours;
        }

        /// <summary>Awake (once) and OnEnable, as when the behaviour's object becomes active.</summary>
        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
                Send(behaviour, "OnEnable");
        }

        /// <summary>Passes an activation change down the hierarchy, to the objects whose own flag is on.</summary>
        internal static void ActivationChanged(GameObject gameObject, bool active)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                if (!(component is MonoBehaviour behaviour) || behaviour.destroyed)
                    continue;
                if (active)
                    Wake(behaviour);
                else
                {
                    if (behaviour.awoken && behaviour.enabled)
                        Send(behaviour, "OnDisable");
                    behaviour.StopAllCoroutines();
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    ActivationChanged(child.gameObject, active);
        }

        /// <summary>Calls a message method found by reflection, private ones too; an exception is logged and ends that call only.</summary>
        internal static void Send(MonoBehaviour behaviour, string name, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1)
                            method = m;
                messages[(type, name)] = method;
            }
            if (method == null)
                return;
            try
            {
                object result = method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args.Length > 0 ? args : new object[1]);
                if (result is IEnumerator routine)
                    behaviour.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
