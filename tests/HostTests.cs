/*
 * Checks the host's input and small scene pieces: the on-screen stick's knob and axes under
 * scripted drags, the log viewer, and the scene's decorative scripts after a run of frames. Each
 * test starts a fresh game through Play.start, drives it with Play.type commands, and finds scene
 * objects by name.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class HostTests
{
    /// <summary>
    /// Array.Find gives null when no transform has that name, so a renamed scene object fails here
    /// with a NullReferenceException rather than an assertion.
    /// </summary>
    static GameObject sceneObject(string name) { return Array.Find(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == name).gameObject; }

    // a drag moves the knob at most MovementRange and sets the axes; release zeroes them
    [Fact]
    public void stickSetsTheAxesWithinItsRange()
    {
        Play.start();
        Play.type("stick 50 -30");
        Transform knob = sceneObject("knob").transform;
        Assert.Equal(new Vector3(Scene.joystickCentre.x + 50, Scene.joystickCentre.y - 30, 0), knob.position);
        // A 50-pixel drag gives 0.5 and a 30-pixel drag gives 0.3, so each axis is the knob's
        // offset divided by a range of 100.
        Assert.Equal(0.5f, CrossPlatformInputManager.GetAxis("Horizontal"), 3);
        Assert.Equal(-0.3f, CrossPlatformInputManager.GetAxis("Vertical"), 3);
        Play.type("stick -250 0");
        // A drag of 250 is clamped to that range of 100, and the axis stops at -1.
        Assert.Equal(Scene.joystickCentre.x - 100, knob.position.x);
        Assert.Equal(-1f, CrossPlatformInputManager.GetAxis("Horizontal"), 3);
        Play.type("release");
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Vertical"));
        Assert.Equal(Scene.joystickCentre.x, knob.position.x);
        // a press centres the knob where that pointer is, not where the last tap was
        Play.type("tap 600 400", "stick 20 0");
        Assert.Equal(new Vector3(Scene.joystickCentre.x + 20, Scene.joystickCentre.y, 0), knob.position);
    }

    // each OnGUI pass draws what was logged
    [Fact]
    public void logViewerDrawsWhatWasLogged()
    {
        Play.start();
        Reporter reporter = sceneObject("reporter").GetComponent<Reporter>();
        Debug.Log("a message");
        // Reporter only rebuilds screen in OnGUIDraw, so a logged message appears after the next
        // frame and not at once.
        Assert.DoesNotContain("a message", reporter.screen);
        Engine.frame();
        Assert.Contains("a message", reporter.screen);
    }

    // the small scene scripts
    [Fact]
    public void smallSceneScriptsRun()
    {
        Play.start();
        Vector3 runnerStart = sceneObject("runner").transform.position;
        sceneObject("healthBar").GetComponent<ColorChangeTest>().curhealth = 2.5f;
        Play.type("wait 30");
        Assert.Equal(100 + 100f / 30, sceneObject("lantern").transform.eulerAngles.y, 1);
        Assert.Equal(runnerStart.x + 50, sceneObject("runner").transform.position.x, 1);
        Assert.True(sceneObject("runner").GetComponent<Animation>().IsPlaying("run"));
        Assert.True(sceneObject("banner").GetComponent<Animation>().IsPlaying("wave"));
        Material[] bar = sceneObject("healthBar").GetComponent<ColorChangeTest>().healthIndicators;
        Assert.Equal(new Color(1, 0.5f, 0.5f), bar[0].color);
        Assert.Equal(new Color(1, 0.5f, 0.5f), bar[1].color);
    }
}
