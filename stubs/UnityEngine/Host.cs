// Stand-in for the Unity engine's player loop (engine stand-in, not engine API): Host plays the
// scene frame by frame, calling the scripts' messages by name as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static float frameTime = 0.02f;
        public static event Action Cleared = delegate { };
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        // Plays frames: Start before a behaviour's first Update, Update, coroutines, OnGUI, then time.
        public static void Play(int frames)
        {
            for (int frame = 0; frame < frames; frame++)
            {
                Time.deltaTime = frameTime;
                foreach (var behaviour in Running())
                {
                    if (behaviour.started) continue;
                    behaviour.started = true;
                    Send(behaviour, "Start", null);
                }
                foreach (var behaviour in Running()) Send(behaviour, "Update", null);
                foreach (var coroutine in coroutines.ToArray())
                {
                    if (!coroutine.owner.gameObject.activeInHierarchy || !objects.Contains(coroutine.owner.gameObject)) coroutines.Remove(coroutine);
                    else if (coroutine.resumeAt <= Time.time) coroutine.MoveNext();
                }
                GUILayout.drawn.Clear();
                GUILayout.clicked = GUILayout.pendingClick;
                GUILayout.pendingClick = null;
                foreach (var behaviour in Running()) Send(behaviour, "OnGUI", null);
                GUILayout.clicked = null;
                Time.time += frameTime;
            }
        }

        // Clears the scene and the stand-ins' static state.
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Camera.main = null;
            Input.mousePosition = Vector3.zero;
            GUILayout.drawn.Clear();
            GUILayout.pendingClick = null;
            Application.quitRequested = false;
            Application.openedURL = null;
            Cleared();
        }

        static List<MonoBehaviour> Running()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled).ToList();
        }

        internal static void Send(object target, string methodName, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != methodName) continue;
                    var parameters = method.GetParameters();
                    if (parameters.Length == 0) { method.Invoke(target, null); return; }
                    if (parameters.Length == 1 && (value == null || parameters[0].ParameterType.IsInstanceOfType(value)))
                    {
                        method.Invoke(target, new object[] { value ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) });
                        return;
                    }
                }
            }
        }

        internal static void CopyFields(object from, object to)
        {
            for (var type = from.GetType(); type != typeof(Object) && type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(to, field.GetValue(from));
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// A writable field here, whereas Unity's Time.time and Time.deltaTime are read-only
        /// properties that only the engine advances.
        /// </summary>
        public static float time;
        public static float deltaTime;
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal float resumeAt;
        IEnumerator routine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void MoveNext()
        {
            Host.coroutines.Remove(this);
            if (!routine.MoveNext()) return;
            // Only WaitForSeconds delays the routine here; any other value, even a yielded
            // Coroutine, means no wait, unlike Unity, which waits for that Coroutine to end. A
            // routine started in Update that yields null runs again in that same frame, where
            // Unity resumes it on the next frame.
            var wait = routine.Current as WaitForSeconds;
            resumeAt = Time.time + (wait != null ? wait.seconds : 0);
            Host.coroutines.Add(this);
        }
    }
}
