// Plays Unity's part: builds scene 0 in code, runs its frames, clicks the buttons and holds the keys read from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene the tests also load, then reads one line per batch of frames, where the words
/// click buttons, choose held keys or set how long to run, and prints a state summary after each
/// line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set by BuildScene. Prefab reads its bum field and Main reads its objects after each line, so
    /// every load of scene 0 replaces it with the new scene's component.
    /// </summary>
    static PlayerMove player;

    public static void Main()
    {
        // Invariant culture makes float.TryParse accept a dot, so "1.5" means 90 frames, and it
        // makes the printed F2 numbers use dots as well.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.scenes[0] = BuildScene;
        Engine.Load(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Stays zero for a line of only buttons or keys, which then prints the state without
            // advancing time. If a line has several numbers the last one wins, so "1 2" runs two
            // seconds.
            float seconds = 0;
            // Keys are held only during the frames of the line that names them.
            Engine.keys.Clear();
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (word == "start")
                {
                    player.OnButtonClickedStart();
                }
                else if (word == "end")
                {
                    player.OnButtonEndClicked();
                }
                else if (word == "a" || word == "d")
                {
                    Engine.keys.Add(word == "a" ? KeyCode.A : KeyCode.D);
                }
                else if (word == "left" || word == "right")
                {
                    Engine.keys.Add(word == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow);
                }
                else if (float.TryParse(word, out float value))
                {
                    seconds = value;
                }
                else
                {
                    Console.WriteLine("unknown: " + word);
                }
            }
            // Checked after all words but before stepping, so "end 5" prints quit and stops
            // without running those five seconds.
            if (Engine.quit)
            {
                Console.WriteLine("quit");
                return;
            }
            // Frames run at 60 a second, so 1.5 gives 90 Step calls, and a negative number gives
            // none.
            for (int i = 0; i < Math.Round(seconds * 60); i++)
            {
                Engine.Step();
            }
            // Null when no active object has the Player tag, as after the police car is removed,
            // and then the summary prints gone.
            GameObject car = GameObject.FindGameObjectWithTag("Player");
            Console.WriteLine("time " + Time.time.ToString("F2") + " lamp" + (player.redLamp.activeSelf ? " red" : "") + (player.blueLamp.activeSelf ? " blue" : "")
                + " buttons " + Shown(player.startButton) + " camera " + player.kamera.transform.position + " car " + (car == null ? "gone" : car.transform.position.ToString())
                + " hud " + Shown(player.fastt) + " \"" + player.fast.text + "\" \"" + player.points.text + "\" cars " + (GameObject.FindGameObjectsWithTag("Enemy").Length + GameObject.FindGameObjectsWithTag("Enemy1").Length)
                + " explosions " + GameObject.FindGameObjectsWithTag("bum").Length + " red " + Shown(player.RedBackground) + " map " + player.map.transform.position.x.ToString("F2"));
        }
    }

    static string Shown(GameObject obj)
    {
        return obj.activeSelf ? "shown" : "hidden";
    }

    /// <summary>
    /// Public so the tests can register the same scene. player must be set before Prefab runs, and
    /// bum before the prefabs, because each prefab's Enemy copies player.bum.
    /// </summary>
    public static void BuildScene()
    {
        GameObject police = Car("police", "Player");
        player = police.AddComponent<PlayerMove>();
        foreach (string wheel in new[] { "kolo", "kolo1", "kolo2", "kolo3" })
        {
            Add(wheel, wheel, 0, 0, police);
        }
        player.kamera = Add("kamera", "Untagged", -3, 0, null);
        player.kamera.transform.position = new Vector3(-3, 0.38f, 0);
        player.kamera.transform.rotation = Quaternion.Euler(90, 90, 0);
        player.bum = Hidden("bum", "bum");
        player.oneCar = Prefab("oneCar", "Enemy");
        player.twoCar = Prefab("twoCar", "Enemy");
        player.threeCar = Prefab("threeCar", "Enemy");
        player.FourCar = Prefab("FourCar", "Enemy");
        player.FiveCar = Prefab("FiveCar", "Enemy1");
        player.SixCar = Prefab("SixCar", "Enemy1");
        player.RedBackground = Hidden("RedBackground", "Untagged");
        player.fastt = Hidden("fastt", "Untagged");
        player.fast = player.fastt.AddComponent<Text>();
        player.pointss = Hidden("pointss", "Untagged");
        player.points = player.pointss.AddComponent<Text>();
        player.startButton = Add("startButton", "Untagged", 0, 0, null);
        player.endButton = Add("endButton", "Untagged", 0, 0, null);
        player.redLamp = Add("redLamp", "Untagged", 0, 0, null);
        player.blueLamp = Add("blueLamp", "Untagged", 0, 0, null);

        player.map = Add("map", "Untagged", 0, 0, null);
        // Children of map keep their offsets when map moves, because the stub Transform stores a
        // child's position relative to its parent; begin and end sit 40 and 90 ahead of it.
        Add("begin", "begin", 40, 0, player.map);
        Add("end", "end", 90, 0, player.map);
        Box(Add("Push", "Push", 60, 0, player.map), 1, 20, true);
        // The box is 1000 long around -520, so Reset spans x from -1020 to -20 relative to map.
        GameObject reset = Add("Reset", "Reset", -520, 0, player.map);
        Box(reset, 1000, 20, true);
        reset.AddComponent<Palm>();

        // Solid walls at z 3.6 and -3.6 run a million units along x. The dividers at z 1.115 and
        // -1.115 are triggers, so crossing one raises OnTriggerEnter rather than OnCollisionEnter.
        Box(Add("left", "left", 0, 3.6f, null), 1e6f, 0.2f, false);
        Box(Add("right", "right", 0, -3.6f, null), 1e6f, 0.2f, false);
        Box(Add("center", "center", 0, 1.115f, null), 1e6f, 0.1f, true);
        Box(Add("center1", "center1", 0, -1.115f, null), 1e6f, 0.1f, true);
        for (int i = 0; i < 4; i++)
        {
            Box(Add("palm", "palm", 10 + 20 * i, i % 2 == 0 ? 6 : -6, null), 1, 1, true);
        }
    }

    /// <summary>
    /// The parent is set before the position, so x and z are world coordinates even for children; y
    /// is always 0.
    /// </summary>
    static GameObject Add(string name, string tag, float x, float z, GameObject parent)
    {
        GameObject obj = new GameObject(name);
        obj.tag = tag;
        obj.transform.parent = parent == null ? null : parent.transform;
        obj.transform.position = new Vector3(x, 0, z);
        return obj;
    }

    static GameObject Hidden(string name, string tag)
    {
        GameObject obj = Add(name, tag, 0, 0, null);
        obj.SetActive(false);
        return obj;
    }

    static void Box(GameObject obj, float x, float z, bool trigger)
    {
        Collider collider = obj.AddComponent<Collider>();
        collider.size = new Vector3(x, 1, z);
        collider.isTrigger = trigger;
    }

    static GameObject Car(string name, string tag)
    {
        GameObject car = Add(name, tag, 0, 0, null);
        // Turned 90 degrees about y, yet the box stays 2 long on x because the stub's overlap test
        // ignores rotation. The Rigidbody lets MovePosition move it and lets moving solid boxes
        // shove it.
        car.transform.rotation = Quaternion.Euler(0, 90, 0);
        car.AddComponent<Rigidbody>();
        Box(car, 2, 1, false);
        return car;
    }

    static GameObject Prefab(string name, string tag)
    {
        GameObject car = Car(name, tag);
        // An inactive template: Instantiate copies carry this Enemy with bum already set.
        car.AddComponent<Enemy>().bum = player.bum;
        car.SetActive(false);
        return car;
    }
}
