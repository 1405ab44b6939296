// Stand-in for Unity: the host's frame loop, time, input, logging and editor gizmos.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames as Unity would, sending messages by name to enabled behaviours on active objects.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour behaviour, string method, float time)> invokes = new();
        static HashSet<(Collider2D, Collider2D)> contacts = new();

        /// <summary>One frame of 0.02 s: a pending scene load, Start, FixedUpdate, contacts, Update, due Invokes, LateUpdate.</summary>
        public static void Frame()
        {
            if (SceneManager.pending != null)
            {
                objects.Clear();
                invokes.Clear();
                contacts.Clear();
                SceneManager.Load();
            }
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            SendAll("FixedUpdate");
            Contacts();
            SendAll("Update");
            foreach (var call in invokes.FindAll(i => i.time <= Time.time))
            {
                invokes.Remove(call);
                Send(call.behaviour, call.method);
            }
            SendAll("LateUpdate");
            Input.keys.Clear();
            Time.time += 0.02f;
        }

        /// <summary>Compares the touching pairs with the last frame's, where at least one side has a body.</summary>
        static void Contacts()
        {
            var live = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if ((live[i].GetComponent<Rigidbody2D>() != null || live[j].GetComponent<Rigidbody2D>() != null) && live[i].IsTouching(live[j]))
                        now.Add((live[i], live[j]));
            foreach (var (a, b) in now) Touch(a, b, contacts.Contains((a, b)) ? "Stay" : "Enter");
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p))) Touch(a, b, "Exit");
            contacts = now;
        }

        static void Touch(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            if (trigger && phase == "Stay") return;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Send(behaviour, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? other : new Collision2D { collider = other });
        }

        static void SendAll(string message)
        {
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>()) Send(b, message);
        }

        static void Send(MonoBehaviour b, string message, object arg = null)
        {
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && b.enabled && b.gameObject.activeSelf) method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { arg });
        }
    }

    public static class Time { public static float time { get; internal set; } }

    public enum KeyCode { O, R, Space, LeftShift }

    /// <summary>Keys pressed by the host count for the next frame only; an axis keeps its value until set again.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new();
        static readonly Dictionary<string, float> axes = new();
        public static void PressKey(KeyCode key) => keys.Add(key);
        public static void SetAxisRaw(string axis, float value) => axes[axis] = value;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static float GetAxisRaw(string axis) => axes.TryGetValue(axis, out var value) ? value : 0f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color green => new Color { g = 1f, a = 1f };
    }

    /// <summary>Editor drawing, which is not rebuilt: it keeps its color and draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
