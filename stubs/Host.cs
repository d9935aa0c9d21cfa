// Stand-in for the Unity player itself: the scene's objects, the frame loop, and the few calls that the host (example/, tests/) makes in Unity's place.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Runs frames: Start, FixedUpdate and the physics step, Update, coroutines, LateUpdate, then a pending scene load.</summary>
        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                frame++;
                Time.time = frame * Time.deltaTime;
                Input.BeginFrame();
                foreach (MonoBehaviour behaviour in Behaviours())
                    if (Runs(behaviour) && !behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                Each("FixedUpdate");
                foreach (Rigidbody2D body in Objects.Where(o => o.live).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
                    body.Step();
                Each("Update");
                foreach (Coroutine coroutine in coroutines.ToList())
                    if (!coroutine.done && coroutine.steppedFrame != frame && coroutine.Ready) coroutine.Step();
                coroutines.RemoveAll(c => c.done);
                Each("LateUpdate");
                Input.EndFrame();
                SceneManager.EndOfFrame();
                Objects.RemoveAll(o => o.destroyed);
            }
        }

        /// <summary>A key goes down on the next frame and is released after it.</summary>
        public static void Press(KeyCode key) => Input.Press(key, true);

        /// <summary>A key goes down on the next frame and stays held until Release.</summary>
        public static void Hold(KeyCode key) => Input.Press(key, false);

        public static void Release(KeyCode key) => Input.held.Remove(key);

        /// <summary>Takes an object out of the scene, as a prefab asset that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            gameObject.inWorld = false;
            Objects.Remove(gameObject);
            return gameObject;
        }

        /// <summary>Sets a field as Unity's inspector would, private ones included.</summary>
        public static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Members);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Empties the world: every object, coroutine, time, input, the scene and the screen.</summary>
        public static void Clear()
        {
            foreach (GameObject gameObject in Objects.ToList()) gameObject.Remove();
            Objects.Clear();
            coroutines.Clear();
            frame = 0;
            Time.time = 0;
            Input.held.Clear();
            Input.pending.Clear();
            Input.taps.Clear();
            SceneManager.Reset();
            Screen.Reset();
        }

        internal static void Add(GameObject gameObject)
        {
            gameObject.inWorld = true;
            Objects.Add(gameObject);
        }

        internal static void Awake(Component component)
        {
            if (component is MonoBehaviour behaviour && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        internal static void Start(Coroutine coroutine)
        {
            coroutines.Add(coroutine);
            coroutine.Step();
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine coroutine in coroutines.Where(which)) coroutine.done = true;
        }

        static List<MonoBehaviour> Behaviours() => Objects.Where(o => o.live).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour behaviour) => behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.live;

        static void Each(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (Runs(behaviour) && behaviour.started) Call(behaviour, message);
        }

        /// <summary>Calls a method by name whatever its access, as Unity sends its messages; a missing one is skipped.</summary>
        internal static void Call(object target, string name, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, Members);
                if (method == null) continue;
                try
                {
                    method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
    }
}
