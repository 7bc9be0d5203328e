// The start: builds the scene, then holds the keys of each typed line "SECONDS KEY..." and prints the state.
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Example
{
    /// <summary>
    /// Each line's keys replace the ones held before, so a line with only a number releases every
    /// key; a blank line is skipped without running any frames.
    /// </summary>
    static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Keyboard.current.Hold(words[1..]);
            // Parsing with the invariant culture reads a dot as the decimal point in every locale;
            // a word that is not a number throws and ends the program.
            Engine.Run(float.Parse(words[0], CultureInfo.InvariantCulture));
            string state = $"{Time.time:F2}s";
            // The divers are looked up again after every run because a scene reload destroys the
            // old objects and builds new ones with the same names.
            foreach (var diver in new[] { Diver(1), Diver(2) })
                state += $" | {diver.name} {diver.transform.position} O2 {diver.oxygenText.text} " +
                    (diver.oxygenText.color == Color.red ? "red" : "white") + (diver.currentMask ? " +mask" : "");
            Console.WriteLine(state + $" | Enemy {Find("Enemy").transform.position} | Camera {Find("Camera").transform.position}");
        }
    }

    public static void Start()
    {
        // BuildScene becomes build index 0, so any later load of scene 0 rebuilds the same objects
        // from scratch.
        SceneManager.scenes = new() { BuildScene };
        Engine.Load(0);
    }

    public static void BuildScene()
    {
        new GameObject("Camera").AddComponent<CameraShake>().transform.localPosition = new Vector3(0, 0, -10);
        // The mask starts at Diver 1's position, overlapping it, and as a trigger it raises
        // trigger messages rather than collisions.
        var mask = Body("Mask", -3, 0, 0.5f);
        mask.GetComponent<Collider2D>().isTrigger = true;
        mask.AddComponent<MaskController>();
        AddDiver(1, -3, 0);
        AddDiver(2, 3, 3);
        var enemy = new GameObject("Enemy").AddComponent<EnemyPatrol>();
        // The enemy gets a 1 by 1 box but no Rigidbody2D, so gravity never moves it.
        enemy.gameObject.AddComponent<Collider2D>().transform.position = new Vector3(0, -4);
        enemy.PointA = Point("PointA", null, new Vector3(-6, -4));
        enemy.PointB = Point("PointB", null, new Vector3(6, -4));
    }

    static void AddDiver(int number, float x, float y)
    {
        var diver = Body("Diver " + number, x, y, 1).AddComponent<DiverController>();
        diver.gameObject.tag = "Player";
        diver.isPlayerOne = number == 1;
        diver.audioSource = diver.gameObject.AddComponent<AudioSource>();
        // The clip names appear in printed lines such as "Diver 2 plays death", which is how
        // playback can be seen.
        diver.lowOxygenClip = new AudioClip { name = "low oxygen" };
        diver.deathClip = new AudioClip { name = "death" };
        diver.hurtClip = new AudioClip { name = "hurt" };
        diver.visualModel = Point("Model", diver.transform, Vector3.zero);
        diver.mouthPoint = Point("Mouth", diver.transform, new Vector3(0.4f, 0.2f));
        diver.oxygenText = new GameObject("Oxygen").AddComponent<TextMeshProUGUI>();
    }

    static GameObject Body(string name, float x, float y, float size)
    {
        var body = new GameObject(name);
        body.transform.position = new Vector3(x, y);
        // A gravity scale of 0.1 gives a downward pull of 0.981 units per second squared.
        body.AddComponent<Rigidbody2D>().gravityScale = 0.1f;
        body.AddComponent<Collider2D>().size = new Vector2(size, size);
        return body;
    }

    static Transform Point(string name, Transform parent, Vector3 at)
    {
        var point = new GameObject(name).transform;
        point.parent = parent;
        point.localPosition = at;
        return point;
    }

    /// <summary>
    /// Returns the first object in creation order with that name, or null when none has it.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
    public static DiverController Diver(int number) => Find("Diver " + number).GetComponent<DiverController>();
}
