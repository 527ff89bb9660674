using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The example start: builds one small scene in code, as a scene file would, and plays the host's
/// part with frames and keys read from standard input.
/// </summary>
public static class Example
{
    public static LevelController[] levels;
    public static Transform player;

    static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot run \"" + line + "\": " + e.Message);
            }
        }
    }

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.Length > 0 ? w[0] : "")
        {
            case "":
                break;
            case "move":
                player.SetPositionAndRotation(new Vector3(F(w[1]), F(w[2]), F(w[3])), Quaternion.Euler(0, F(w[4]), 0));
                break;
            case "press":
                Keys(w, true);
                Host.Frame(0.02f);
                Keys(w, false);
                break;
            case "hold":
            case "release":
                Keys(w, w[0] == "hold");
                break;
            case "wait":
                for (int i = (int)Math.Round(F(w[1]) / 0.02f); i > 0; i--)
                {
                    Host.Frame(0.02f);
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Keys(string[] w, bool down)
    {
        foreach (string key in w.Skip(1))
        {
            Host.SetKey(Enum.Parse<KeyCode>(key), down);
        }
    }

    static void Show()
    {
        foreach (LevelController level in levels.Where(l => l.gameObject.activeSelf))
        {
            Console.WriteLine($"level {Array.IndexOf(levels, level)} time {Host.Get(level, "time"):F2}");
        }
        if (!levels.Any(l => l.gameObject.activeSelf))
        {
            Console.WriteLine("no level active");
        }
        Console.WriteLine($"player {player.position} facing {player.forward}");
        Console.WriteLine($"tutorial text \"{GameObject.Find("Tutorial Text").GetComponent<Text>().text}\"");
        for (int i = 0; i < levels.Length; i++)
        {
            Console.WriteLine($"best time{i} {PlayerPrefs.GetFloat("time" + i, float.PositiveInfinity):F2}");
        }
        foreach (LevelController level in levels.Where(l => l.gameObject.activeSelf))
        {
            Print(level.transform, "  ");
            foreach (LineRenderer line in level.GetComponentsInChildren<LineRenderer>())
            {
                Console.WriteLine("  beam " + string.Join(" ", Enumerable.Range(0, line.positionCount).Select(line.GetPosition)));
            }
        }
    }

    static void Print(Transform parent, string indent)
    {
        foreach (Transform t in parent)
        {
            Console.WriteLine($"{indent}{t.gameObject.name}{(t.gameObject.activeSelf ? "" : " (inactive)")} at {t.position} up {t.up}");
            Print(t, indent + "  ");
        }
    }

    static GameObject Make(string name, Transform parent, float x, float y, float z)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    // Adds a component and fills its fields, given as name and value pairs.
    static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        T c = g.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.Set(c, (string)fields[i], fields[i + 1]);
        }
        return c;
    }

    static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger = false)
    {
        return Add<BoxCollider>(g, "size", new Vector3(x, y, z), "isTrigger", trigger);
    }

    static SwitchPlasma Plasma(string name, Transform level, float x, float z)
    {
        // The script keeps its mesh at local (2, 0 to 0.4, 2), so the hazard's box sits there too.
        GameObject g = Make(name, level, x, 1, z);
        Add<BoxCollider>(g, "center", new Vector3(2, 0, 2), "size", new Vector3(4, 2, 1), "isTrigger", true);
        GameObject mesh = Make(name + " Mesh", g.transform, 2, 0.2f, 2);
        mesh.AddComponent<MeshRenderer>();
        return Add<SwitchPlasma>(g, "meshes", new List<Transform> { mesh.transform });
    }

    static T Climbable<T>(string name, Transform level, float x, float height) where T : IntTraversableController, new()
    {
        GameObject g = Make(name, level, x, 1, 3);
        Box(g, 0.5f, 1, 0.3f);
        return Add<T>(g, "lowLimit", Make(name + " Low", g.transform, 0, 0, -0.5f).transform,
            "highLimit", Make(name + " High", g.transform, 0, height, -0.5f).transform);
    }

    static LevelController Level(int number, float x)
    {
        GameObject g = Make("Level " + number, null, x, 0, 0);
        GameObject finish = Make("Finish", g.transform, 0, 1, 16);
        Box(finish, 2, 2, 2, true);
        finish.AddComponent<FinishController>();
        return Add<LevelController>(g, "spawn", Make("Spawn", g.transform, 0, 1, 0).transform, "level", number);
    }

    public static void Build()
    {
        Host.NewScene();
        GameObject p = Make("Player", null, 0, 1, -3);
        p.tag = "Player";
        Box(p, 1, 2, 1);
        p.AddComponent<Rigidbody>();
        p.AddComponent<RigidbodyFirstPersonController>();
        p.AddComponent<PlayerController>();
        player = p.transform;
        new GameObject("Tutorial Text").AddComponent<Text>();

        // Level 0: the lever opens the door and turns the mirror onto the sensor, which hides the
        // plasma in front of the finish.
        LevelController level0 = Level(0, 0);
        Transform l = level0.transform;
        GameObject tutorial = Make("Tutorial Box", l, 0, 1, 0);
        Box(tutorial, 4, 3, 4, true);
        Add<TutorialBox>(tutorial, "message", "Press E at the lever to turn the mirror");
        GameObject door = Make("Door Frame", l, -4, 0, 10);
        Transform doorPanel = Make("Door", door.transform, 2, 0, 0.5f).transform;
        GameObject mirror = Make("Mirror", l, 3, 1, 6);
        mirror.tag = "Mirror";
        Box(mirror, 1, 0.1f, 1);
        GameObject lever = Make("Lever", l, 0, 1, 3);
        Box(lever, 1, 1, 1);
        Add<IntSwitchController>(lever, "lever", Make("Handle", lever.transform, 0, 0.5f, 0).transform,
            "targets", new SwitchTarget[] { Add<SwitchDoor>(door, "Door", doorPanel), mirror.AddComponent<SwitchMirror>() });
        GameObject laser = Make("Laser", l, 0, 1, 6);
        laser.transform.localRotation = Quaternion.Euler(0, 0, -90);
        laser.AddComponent<LineRenderer>();
        Add<Laser>(laser, "invert", true);
        GameObject sensor = Make("Sensor", l, 3, 1, 9);
        sensor.tag = "Sensor";
        Box(sensor, 1, 1, 1);
        Add<SwitchSensor>(sensor, "invert", true, "targets", new SwitchTarget[] { Plasma("Plasma", l, -2, 10) });

        // Level 1: standing in the light gate opens the trap door after a delay; a timer blinks a
        // second plasma; a pole and two linked ledges can be climbed.
        LevelController level1 = Level(1, 20);
        l = level1.transform;
        GameObject trapDoor = Make("Trap Door", l, 0, 0, 6);
        Transform trapDoorPanel = Make("Trap Door Panel", trapDoor.transform, 0, 0, 2).transform;
        SwitchDelay delay = Add<SwitchDelay>(Make("Delay", l, 0, 0, 5), "targets", new SwitchTarget[] { Add<SwitchTrapDoor>(trapDoor, "Door", trapDoorPanel, "doorPosition", trapDoorPanel.localPosition) },
            "onDelay", new[] { 0.5f }, "offDelay", new[] { 1f });
        GameObject gate = Make("Light Gate", l, -1, 1, 3);
        Box(gate, 0.5f, 1, 0.5f);
        GameObject beam = Make("Light Gate Beam", gate.transform, 0, 0, 0);
        beam.transform.localRotation = Quaternion.Euler(0, 90, 0);
        Add<IntSwitchGateController>(gate, "laser", beam.transform, "targets", new SwitchTarget[] { delay }, "timeout", 1f);
        Add<SwitchTimer>(Make("Timer", l, 4, 0, 8), "invert", true, "targets", new SwitchTarget[] { Plasma("Timed Plasma", l, 2, 8) },
            "offsets", new[] { 0f }, "timeOn", new[] { 1f }, "timeTotal", new[] { 2f });
        Climbable<IntPoleController>("Pole", l, 6, 3);
        IntLedgeController left = Climbable<IntLedgeController>("Ledge A", l, 10, 2);
        IntLedgeController right = Climbable<IntLedgeController>("Ledge B", l, 12, 2);
        left.canClimb = false;
        left.rightConnect = right;
        right.leftConnect = left;

        levels = new[] { level0, level1 };
        Add<LevelLoader>(new GameObject("Level Loader"), "levels", levels);
        level1.gameObject.SetActive(false);
    }
}
