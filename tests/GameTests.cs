/*
 * Drives the scene built by Example through timed key presses and checks divers, mask, enemy and
 * camera. Play holds the given keys for the whole run, advances the engine by whole frames and
 * returns everything printed meanwhile, such as audio lines and Warning: or Error: logs, so a test
 * can check both state and output.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Example;

// The engine is static: one test at a time, each on a new scene.
public class GameTests
{
    public GameTests() => Start();

    static string Play(float seconds, params string[] keys)
    {
        var log = new StringWriter();
        // Each call swaps in a fresh writer, so the returned text holds only the prints from this
        // run.
        Console.SetOut(log);
        Keyboard.current.Hold(keys);
        Engine.Run(seconds);
        return log.ToString();
    }

    static Vector3 At(string name) => Find(name).transform.position;
    static Rigidbody2D Body(int diver) => Diver(diver).GetComponent<Rigidbody2D>();
    static int Oxygen(int diver) => int.Parse(Diver(diver).oxygenText.text);

    [Fact]
    public void EachDiverSwimsByItsOwnKeysWithinLimits()
    {
        Play(0.5f, "d");
        // Diver 1 starts at x −3 and ends near −0.5, about 5 units a second; Diver 2 ignores "d"
        // and stays at 3.
        Assert.Equal(-0.5f, At("Diver 1").x, 0.2f);
        Assert.Equal(3f, At("Diver 2").x);
        Play(2, "d", "leftArrow");
        // Two more seconds would carry Diver 1 to 9.5, so ending exactly at 8 shows a limit there;
        // Diver 2 travels from 3 to about −7.
        Assert.Equal(8f, At("Diver 1").x);
        Assert.Equal(-7f, At("Diver 2").x, 0.2f);
        Play(1, "space");
        Assert.InRange(Body(1).linearVelocity.y, 6.5f, 7.7f);
        Play(0.5f, "s");
        Assert.InRange(Body(1).linearVelocity.y, 1, 3);
    }

    [Fact]
    public void ModelTurnsTheWayTheDiverLastMoved()
    {
        foreach (var (key, angle) in new[] { ("d", 90), ("a", 270) })
        {
            Play(0.2f, key);
            Play(1);
            Quaternion q = Diver(1).visualModel.localRotation, target = Quaternion.Euler(0, angle, 0);
            // The absolute dot product of two unit quaternions is 1 when they give the same
            // rotation, whichever sign they carry.
            Assert.Equal(1, Math.Abs(q.x * target.x + q.y * target.y + q.z * target.z + q.w * target.w), 0.001f);
        }
    }

    [Fact]
    public void OxygenDrainsWithoutTheMaskAndRefillsWithIt()
    {
        var audio = Diver(1).audioSource;
        Play(0.5f);
        Assert.Equal(100, Oxygen(1));
        Play(1, "a", "e");
        // After the throw with "e", one maskless second costs about 10 oxygen; 8.5 more seconds
        // bring 90 down to about 5.
        Assert.InRange(Oxygen(1), 89, 91);
        Play(8.5f, "a");
        Assert.InRange(Oxygen(1), 1, 9);
        Assert.True(Diver(1).oxygenText.color == Color.red && audio.loop && audio.clip == Diver(1).lowOxygenClip && audio.isPlaying);
        Find("Mask").transform.position = At("Diver 1");
        Play(1);
        Assert.InRange(Oxygen(1), 20, 30);
        Assert.True(Diver(1).oxygenText.color == Color.white && !audio.isPlaying);
    }

    [Fact]
    public void DrownedDiverStopsAndTheSceneLoadsAnew()
    {
        var body = Body(2);
        Play(1, "rightArrow");
        // About ten seconds without the mask, at roughly 10 a second, take Diver 2 from 100 down
        // to 0 and play the death clip.
        Assert.Contains("Diver 2 plays death", Play(9.1f));
        Assert.Equal(0, Oxygen(2));
        Assert.True(body.isKinematic && body.linearVelocity == Vector2.zero);
        Play(2);
        // The old body counts as false once the reload has destroyed it, while Find returns the
        // new Diver 2 back at x 3.
        Assert.False(body);
        Assert.Equal(3f, At("Diver 2").x);
        Assert.Equal(99, Oxygen(2));
        Assert.Same(Find("Camera").GetComponent<CameraShake>(), CameraShake.Instance);
    }

    [Fact]
    public void CarriedMaskStaysWithItsDiverUntilThrownToTheOther()
    {
        Play(0.1f, "e");
        var mask = Diver(1).currentMask;
        Diver(2).transform.position = At("Diver 1");
        Play(0.1f);
        Assert.True(mask && mask == Diver(1).currentMask && !Diver(2).currentMask);
        Assert.True(At("Mask") == Diver(1).mouthPoint.position);
        Diver(2).transform.position = new Vector3(3, 3);
        Play(0.2f, "e");
        Assert.False(Diver(1).currentMask);
        Assert.InRange(At("Mask").x, -1, 0);
        Play(0.5f);
        Assert.True(Diver(2).currentMask);
    }

    [Fact]
    public void EnemyPatrolsBetweenItsPointsAndNeedsBoth()
    {
        Play(2.1f);
        // Starting at x 0, the enemy is near PointB at 6 after 2.1 s, and the sign of its scale
        // flips between the two legs.
        Assert.InRange(At("Enemy").x, 5, 6);
        Assert.Equal(-1, Find("Enemy").transform.localScale.x);
        Play(4);
        Assert.InRange(At("Enemy").x, -6, -5);
        Assert.Equal(1, Find("Enemy").transform.localScale.x);
        Start();
        Find("Enemy").GetComponent<EnemyPatrol>().PointB = null;
        Assert.Contains("Error: HATA: Enemy", Play(1));
        Assert.Equal(0, At("Enemy").x);
    }

    [Fact]
    public void EnemyHitStunsPushesAndDisarmsOnlyADiver()
    {
        Play(0.1f);
        // At 0.9 above the enemy's centre the two 1-unit boxes overlap, since contact needs a
        // vertical gap under 1.
        Diver(1).transform.position = At("Enemy") + new Vector3(0, 0.9f);
        Assert.Contains("Diver 1 plays hurt", Play(0.1f, "d"));
        Assert.False(Diver(1).currentMask);
        // An upward speed above 13 while "d" is held, with x velocity under 1, shows the hit has
        // taken the diver's control.
        Assert.True(Body(1).linearVelocity.y > 13 && Body(1).linearVelocity.x < 1);
        Diver(1).transform.position = At("Enemy");
        Assert.DoesNotContain("hurt", Play(0.2f, "d"));
        Play(0.3f, "d");
        Assert.Equal(5, Body(1).linearVelocity.x);
        new GameObject("Rock") { tag = "Player" }.AddComponent<Collider2D>().transform.position = At("Enemy");
        Assert.Contains("Warning:", Play(0.1f));
    }

    [Fact]
    public void CameraShakeJittersWithinTheMagnitudeThenReturns()
    {
        var camera = Find("Camera").transform;
        var home = camera.localPosition;
        Diver(1).StartCoroutine(CameraShake.Instance.Shake(0.3f, 0.5f));
        // StartCoroutine runs the first step at once, so the camera has already moved before any
        // frame.
        Assert.False(camera.localPosition == home);
        Play(0.1f);
        Diver(2).StartCoroutine(CameraShake.Instance.Shake(0.3f, 0.5f));
        for (int frame = 0; frame < 17; frame++, Play(Time.deltaTime))
            Assert.True(Math.Abs(camera.localPosition.x) <= 0.5f && Math.Abs(camera.localPosition.y) <= 0.5f && camera.localPosition.z == -10);
        Play(0.2f);
        Assert.True(camera.localPosition == home);
    }
}
