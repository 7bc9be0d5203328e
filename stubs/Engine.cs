// Plain stand-in for the engine's player loop, driven by the host: 60 frames a second, fixed steps of 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> objects = new();
    internal static readonly List<IEnumerator> routines = new();
    internal static readonly List<(MonoBehaviour to, string message, float at)> timers = new();
    static readonly HashSet<(Collider2D, Collider2D)> contacts = new();
    static float fixedTime;

    public static void Load(int buildIndex)
    {
        foreach (var c in All<Component>())
        {
            if (c is MonoBehaviour m && m.enabled) m.Send("OnDisable");
            c.destroyed = c.gameObject.destroyed = true;
        }
        objects.Clear();
        routines.Clear();
        timers.Clear();
        contacts.Clear();
        SceneManager.active = buildIndex;
        SceneManager.pending = -1;
        SceneManager.scenes[buildIndex]();
    }

    public static void Run(float seconds)
    {
        for (int frame = (int)MathF.Round(seconds / Time.deltaTime); frame > 0; frame--)
        {
            Time.time += Time.deltaTime;
            foreach (var m in All<MonoBehaviour>())
                if (m.enabled && !m.started) { m.started = true; m.Send("Start"); }
            for (; fixedTime + 0.02f <= Time.time; fixedTime += 0.02f) FixedStep();
            foreach (var m in All<MonoBehaviour>()) if (m.enabled) m.Send("Update");
            routines.RemoveAll(r => !r.MoveNext());
            foreach (var t in timers.ToList())
                if (t.at <= Time.time && timers.Remove(t)) t.to.Send(t.message);
            InputSystem.Keyboard.current.before = new(InputSystem.Keyboard.current.held);
            if (SceneManager.pending >= 0) Load(SceneManager.pending);
        }
    }

    static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

    static void FixedStep()
    {
        foreach (var m in All<MonoBehaviour>()) if (m.enabled) m.Send("FixedUpdate");
        foreach (var body in All<Rigidbody2D>()) body.Step(0.02f);
        var colliders = All<Collider2D>();
        // Colliders touch here even when neither has a Rigidbody2D, and OnTriggerExit2D,
        // OnCollisionStay2D and OnCollisionExit2D are never sent, whereas Unity needs a body on
        // one side and sends all three.
        foreach (var a in colliders)
            foreach (var b in colliders)
                if (a == b || !a.Touches(b)) contacts.Remove((a, b));
                else if (a.isTrigger || b.isTrigger) Tell(a, contacts.Add((a, b)) ? "OnTriggerEnter2D" : "OnTriggerStay2D", b);
                else if (contacts.Add((a, b))) Tell(a, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
    }

    static void Tell(Component to, string message, object arg)
    {
        foreach (var m in to.gameObject.components.OfType<MonoBehaviour>().ToList()) m.Send(message, arg);
    }
}
