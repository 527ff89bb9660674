/*
 * Runs xUnit tests against the example scene, which is rebuilt before every test and driven by
 * text commands (move, press, hold, release, wait) passed to Example.Run. The tests check which
 * levels are active, where the player is, the best times saved in PlayerPrefs, and private fields
 * that Host.Get reads and Host.Set writes. The tests share PlayerPrefs, the scene and Unity's
 * clock, so parallel runs are turned off for the whole assembly.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/JOBS.md, each on the example's scene, driven by its commands.
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so this clears saved times, rebuilds the scene
    /// and advances it by 0.02 before each test body. That extra 0.02 shows up in the expected
    /// timings below.
    /// </summary>
    public JobTests()
    {
        Console.SetError(TextWriter.Null);
        PlayerPrefs.DeleteAll();
        Example.Build();
        Run("wait 0.02");
    }

    /// <summary>
    /// Sends each command to Example.Run in the given order.
    /// </summary>
    static void Run(params string[] lines) => Array.ForEach(lines, Example.Run);
    /// <summary>
    /// GameObject.Find returns only active objects, so naming an object in an inactive level fails
    /// here with a NullReferenceException.
    /// </summary>
    static Transform Find(string name) => GameObject.Find(name).transform;
    static bool Active(int level) => Example.levels[level].gameObject.activeSelf;
    static Vector3 Player => Example.player.position;
    /// <summary>
    /// The door's local height is 0 while it is shut.
    /// </summary>
    static float DoorY => Find("Door").localPosition.y;
    static float TrapDoorZ => Find("Trap Door Panel").localPosition.z;

    [Fact]
    public void StartLoadsLevelZero()
    {
        Assert.True(Active(0) && !Active(1));
        Assert.True(Player == new Vector3(0, 1, 0));
        Assert.True(Find("Handle").rotation == Quaternion.Euler(0, 0, -15));
        Run("wait 1");
        // The expected 1.02 is the constructor's 0.02 plus this wait of 1, compared to three
        // decimal places.
        Assert.Equal(1.02, (float)Host.Get(Example.levels[0], "time"), 3);
    }

    [Fact]
    public void FinishKeepsBestTimeAndLoadsNextLevel()
    {
        // Reaching z = 16 finishes level 0. The saved time is 0.02 + 1 + 0.02 = 1.04.
        Run("wait 1", "move 0 1 16 0", "wait 0.02");
        float best = PlayerPrefs.GetFloat("time0", 0);
        Assert.Equal(1.04, best, 3);
        Assert.True(Active(1) && !Active(0));
        // The second run of level 0 takes over 2 seconds, so the saved best time must stay
        // unchanged.
        Run("press KeypadEnter Keypad0", "wait 2", "move 0 1 16 0", "wait 0.02");
        Assert.Equal(best, PlayerPrefs.GetFloat("time0", 0));
        // Finishing level 1 leaves no level active and stores a time for it.
        Run("move 20 1 16 0", "wait 0.02");
        Assert.False(Active(0) || Active(1));
        Assert.True(PlayerPrefs.GetFloat("time1", 0) > 0);
    }

    [Fact]
    public void KeypadEnterAndDigitJumpToLevel()
    {
        // A digit on its own does nothing. KeypadEnter must come first for the digit to pick a
        // level.
        Run("press Keypad1");
        Assert.True(Active(0));
        Run("press KeypadEnter Keypad1");
        Assert.True(Active(1) && !Active(0));
        Assert.True(Player == new Vector3(20, 1, 0));
    }

    [Fact]
    public void ShownPlasmaResetsLevelAndHiddenOneDoesNot()
    {
        GameObject mesh = Find("Plasma Mesh").gameObject;
        float y = mesh.transform.localPosition.y;
        // Pulling the lever, then walking into the plasma after 0.5 moves the mesh and resets the
        // level. The player, handle, door and timer all go back to their start values.
        Run("move 0 1 1 0", "press E", "wait 0.5", "move 0 1 12 0", "wait 0.02");
        Assert.NotEqual(y, mesh.transform.localPosition.y);
        Assert.True(Player == new Vector3(0, 1, 0));
        Assert.True(Find("Handle").rotation == Quaternion.Euler(0, 0, -15));
        Assert.Equal(0, DoorY);
        Assert.Equal(0f, (float)Host.Get(Example.levels[0], "time"));
        // After 2.2 the plasma is hidden, so the player stays at z = 12 with no reset.
        Run("move 0 1 1 0", "press E", "wait 2.2", "move 0 1 12 0", "wait 0.02");
        Assert.False(mesh.activeSelf);
        Assert.True(Player == new Vector3(0, 1, 12));
    }

    [Fact]
    public void LeverInReachTiltsAndSwitchesTargets()
    {
        // The player's start position is out of the lever's reach, so E changes nothing.
        Run("press E");
        Assert.Equal(0, DoorY);
        Run("move 0 1 1 0", "press E", "wait 0.5");
        Assert.True(Find("Handle").localRotation == Quaternion.Euler(0, 0, 15));
        Assert.True(DoorY > 0);
        Run("press E", "wait 0.5");
        Assert.True(Find("Handle").localRotation == Quaternion.Euler(0, 0, -15));
        Assert.Equal(0, DoorY);
    }

    [Fact]
    public void LightGateHoldsTargetsOnUntilTimeout()
    {
        // The player stands on the gate at z = 3 for 0.1 and then leaves. The delay is still
        // active at 1.0 in total but no longer at 1.2.
        Run("press KeypadEnter Keypad1", "move 20 1 3 0", "wait 0.1", "move 20 1 0 0", "wait 0.9");
        SwitchDelay delay = Find("Delay").GetComponent<SwitchDelay>();
        Assert.True((bool)Host.Get(delay, "active"));
        Run("wait 0.2");
        Assert.False((bool)Host.Get(delay, "active"));
    }

    [Fact]
    public void LaserLightsSensorThroughMirrorAndSensorDrivesTarget()
    {
        GameObject mesh = Find("Plasma Mesh").gameObject;
        LineRenderer beam = Find("Laser").GetComponent<LineRenderer>();
        // Before the mirror turns, the beam has only two points.
        Assert.Equal(2, beam.positionCount);
        Run("move 0 1 1 0", "press E", "wait 2.2");
        // Once the mirror has turned, the beam gains a third point at z = 8.5.
        Assert.Equal(8.5, beam.GetPosition(2).z, 3);
        Assert.False(mesh.activeSelf);
        // Standing at (3, 1, 7.5) blocks the beam, and the mesh is shown again.
        Run("move 3 1 7.5 0", "wait 0.02");
        Assert.True(mesh.activeSelf);
        Run("move 0 1 1 0", "wait 0.02");
        Assert.False(mesh.activeSelf);
        // Switch(true) clears every beam point here, and the mesh is shown.
        Find("Laser").GetComponent<Laser>().Switch(true);
        Run("wait 0.02");
        Assert.Equal(0, beam.positionCount);
        Assert.True(mesh.activeSelf);
        Find("Laser").GetComponent<Laser>().Switch(false);
        // The laser is aimed between two mirrors at z = 4 and z = 8 that face each other. The beam
        // then stops at 101 points.
        Find("Laser").localRotation = Quaternion.Euler(90, 0, 0);
        for (int z = 4; z < 9; z += 4)
        {
            GameObject m = new GameObject("Facing Mirror") { tag = "Mirror" };
            m.AddComponent<BoxCollider>();
            m.transform.position = new Vector3(0, 1, z);
        }
        Run("wait 0.02");
        Assert.Equal(101, beam.positionCount);
    }

    [Fact]
    public void MirrorTurnsAtFortyFiveDegreesASecondAndSnapsBackOnReset()
    {
        Transform mirror = Find("Mirror");
        Run("move 0 1 1 0", "press E", "wait 1.5");
        // The mirror goes from 45 to 135 degrees. At 45 degrees a second that takes 2 seconds, so
        // it is not there at 1.5.
        Assert.False(mirror.localRotation == Quaternion.Euler(-90, 135, 0));
        Run("wait 0.5");
        Assert.True(mirror.localRotation == Quaternion.Euler(-90, 135, 0));
        Run("press KeypadEnter Keypad0");
        Assert.True(mirror.localRotation == Quaternion.Euler(-90, 45, 0));
        // These objects are added after the scene starts. The test checks that the late mirror
        // still takes its 45-degree rest angle.
        SwitchSensor sensor = new GameObject("Early Sensor").AddComponent<SwitchSensor>();
        SwitchMirror late = new GameObject("Late Mirror").AddComponent<SwitchMirror>();
        Host.Set(sensor, "targets", new SwitchTarget[] { late });
        Run("wait 0.1");
        Assert.True(late.transform.localRotation == Quaternion.Euler(-90, 45, 0));
    }

    [Fact]
    public void DoorGlidesOpenSnapsBackOnResetAndInverts()
    {
        Run("move 0 1 1 0", "press E", "wait 1");
        // After 1 second the door has risen by about 1.
        Assert.InRange(DoorY, 0.9f, 1.1f);
        Run("move 0 1 12 0", "wait 0.1");
        Assert.Equal(0, DoorY);
        // With invert set, a reset leaves the door fully open at 1.95.
        Host.Set(Find("Door Frame").GetComponent<SwitchDoor>(), "invert", true);
        Run("press KeypadEnter Keypad0");
        Assert.Equal(1.95f, DoorY);
    }

    [Fact]
    public void TrapDoorOpensBackAndSnapsOnResetAndInverts()
    {
        // The trap door panel sits at z = 0.05 when open and z = 2 when shut.
        Run("press KeypadEnter Keypad1", "move 20 1 3 0", "wait 3");
        Assert.Equal(0.05, TrapDoorZ, 3);
        Run("press KeypadEnter Keypad1", "wait 1");
        Assert.Equal(2, TrapDoorZ);
        Host.Set(Find("Trap Door").GetComponent<SwitchTrapDoor>(), "invert", true);
        Run("press KeypadEnter Keypad1");
        Assert.Equal(0.05, TrapDoorZ, 3);
    }

    [Fact]
    public void DelayPassesOnAndOffAfterTheirDelays()
    {
        Run("press KeypadEnter Keypad1", "move 20 1 3 0", "wait 0.4");
        Assert.Equal(2, TrapDoorZ);
        Run("wait 0.2", "move 20 1 0 0");
        Assert.True(TrapDoorZ < 2);
        Run("wait 1.9");
        Assert.Equal(0.05, TrapDoorZ, 3);
        Run("wait 0.6");
        Assert.True(TrapDoorZ > 0.3);
        SwitchDelay delay = Find("Delay").GetComponent<SwitchDelay>();
        // The counter replaces the delay's targets. Of all the switches sent below, it sees
        // exactly one call.
        Counter counter = new GameObject("Counter").AddComponent<Counter>();
        Host.Set(delay, "targets", new SwitchTarget[] { counter });
        delay.Switch(false);
        Run("wait 0.5");
        delay.Switch(true);
        Run("wait 0.6");
        delay.Switch(false);
        delay.Switch(true);
        Run("wait 0.4");
        Assert.Equal(1, counter.calls);
    }

    /// <summary>
    /// Counts every Switch call whatever its argument. A reset does nothing.
    /// </summary>
    public class Counter : SwitchTarget
    {
        public int calls;
        public override void Switch(bool activated) => calls++;
        public override void ResetLevel()
        {
        }
    }

    [Fact]
    public void TimerShowsTargetForTimeOnOfEachTotal()
    {
        Run("press KeypadEnter Keypad1");
        GameObject mesh = Find("Timed Plasma Mesh").gameObject;
        Run("wait 2");
        // 100 steps of 0.02 cover 2 seconds. The mesh must be shown only in the first second of
        // each 2-second period.
        for (int i = 0; i < 100; i++)
        {
            Run("wait 0.02");
            Assert.Equal(UnityEngine.Time.time % 2 < 1, mesh.activeSelf);
        }
    }

    [Fact]
    public void TutorialTextShowsOnlyInsideTheBox()
    {
        Text text = Find("Tutorial Text").GetComponent<Text>();
        // At the start the player is inside the box, so the text shows. Stepping out or changing
        // level empties it.
        Assert.Equal("Press E at the lever to turn the mirror", text.text);
        Run("move 0 1 5 0", "wait 0.02");
        Assert.Equal("", text.text);
        Run("move 0 1 0 0", "wait 0.02");
        Assert.NotEqual("", text.text);
        Run("press KeypadEnter Keypad1");
        Assert.Equal("", text.text);
    }

    [Fact]
    public void PlayerClimbsPoleAndLinkedLedgesAndResetLetsGo()
    {
        // Grabbing the pole at x = 26 and holding W for 4 seconds carries the player to the top at
        // (26, 4, 2.5).
        Run("press KeypadEnter Keypad1", "move 26 1 1.5 0", "press E", "hold W", "wait 4");
        Assert.True(Player == new Vector3(26, 4, 2.5f));
        Run("press E", "move 30 1 1.5 0", "press E", "wait 1");
        Assert.True(Player == new Vector3(30, 1, 2.5f));
        // With W released, pressing A and D moves the player only to height 1.5 while x stays at
        // 30. The body stays kinematic until the level resets, which brings back physics and the
        // controller.
        Run("press D", "wait 0.5", "release W", "press A");
        Assert.Equal(30, Player.x);
        Assert.Equal(1.5, Player.y, 3);
        Assert.True(Example.player.GetComponent<Rigidbody>().isKinematic);
        Run("press KeypadEnter Keypad1");
        Assert.False(Example.player.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Example.player.GetComponent<RigidbodyFirstPersonController>().enabled);
    }
}
