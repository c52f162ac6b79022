// The start: a console host that plays the engine host's part. It builds the scenes (Scenes.cs),
// runs the frames and takes typed commands, one a line, as the player's input.
using System;
using System.Globalization;
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Invariant culture makes float.Parse read "0.5" with a dot on any machine, and makes Show
        // print numbers with a dot.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Setup();
        // LoadLevel only marks the scene as pending. The frame that Run then runs builds the scene
        // at its end and gives the new behaviours Awake and Start.
        Run("load StartScreenMobile");
        string line;
        // ReadLine gives null at the end of input, which ends the loop.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("cannot read: " + line);
            }
        }
    }

    /// <summary>
    /// Runs one command. Each but show ends by running one frame; wait runs as many as its time
    /// takes.
    /// </summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces add no words. A blank line gives no words,
        // so FirstOrDefault is null and the command returns without a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Everything after the command is joined again with single spaces, so a name with a space
        // such as "Level 01" arrives whole.
        string rest = string.Join(" ", words.Skip(1));
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "load":
                // The name is checked now because the scene builder looks it up in a dictionary at
                // the end of the frame and would throw on an unknown name.
                if (!Scenes.all.ContainsKey(rest))
                {
                    Console.WriteLine("no scene: " + rest);
                    return;
                }
                Application.LoadLevel(rest);
                break;
            case "send":
                GameObject receiver = Find(words[1]);
                if (receiver == null)
                {
                    return;
                }
                // A fourth word becomes a float argument. For example, "send Player TakeDamage 10"
                // passes 10f, which Engine.Call converts to an int parameter. Words after the
                // fourth are ignored.
                if (words.Length > 3)
                {
                    receiver.SendMessage(words[2], float.Parse(words[3]));
                }
                else
                {
                    receiver.SendMessage(words[2]);
                }
                break;
            case "press":
                if (!Scenes.buttons.Contains(rest))
                {
                    Console.WriteLine("no button: " + rest);
                    return;
                }
                Input.PressButton(rest);
                break;
            case "aim":
                // The headset turns the gun to face an object or a point.
                GameObject gun = Find("Gun");
                // Exactly four words are read as coordinates, as in "aim 1 0 5". Otherwise the
                // rest names an object, and a missing object gives null.
                Vector3? point = words.Length == 4 ? new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3])) : Find(rest)?.transform.position;
                if (gun == null || point == null)
                {
                    return;
                }
                gun.transform.LookAt(point.Value);
                break;
            case "connect":
                Network.peerType = NetworkPeerType.Server;
                // Append yields a new array one longer, so each connect adds one connection.
                Network.connections = Network.connections.Append(new NetworkPlayer()).ToArray();
                break;
            case "wait":
                // The time in seconds becomes frames. With deltaTime 0.02, "wait 1.5" gives 75
                // frames. "wait 0.005" rounds to 0 frames, so no frame runs.
                frames = (int)Math.Round(float.Parse(rest) / Time.deltaTime);
                break;
            case "show":
                // show returns before the frame loop, so it never advances time.
                Show();
                return;
            default:
                Console.WriteLine("no command: " + words[0]);
                return;
        }
        // frames stays 1 unless wait changed it.
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame();
        }
    }

    /// <summary>
    /// Finds only active objects. It prints when the object is missing and returns null, and each
    /// caller then returns without running a frame.
    /// </summary>
    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            Console.WriteLine("no object: " + name);
        }
        return found;
    }

    static void Show()
    {
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            var graphic = o.GetComponent<Graphic>();
            // Text is tested first because a Text is also a Graphic. Any other Graphic prints as
            // an image.
            if (graphic is Text text)
            {
                Console.WriteLine("{0}: \"{1}\" alpha {2:0.00}", o.name, text.text, text.color.a);
            }
            else if (graphic != null)
            {
                Console.WriteLine("{0}: image alpha {1:0.00}", o.name, graphic.color.a);
            }
            if (o.GetComponent<InputField>() is InputField field)
            {
                Console.WriteLine("{0}: input enabled {1}", o.name, field.enabled);
            }
            if (o.light != null)
            {
                Console.WriteLine("{0}: light {1}", o.name, o.light.enabled ? "on" : "off");
            }
            if (o.GetComponent<Animator>() is Animator animator)
            {
                Console.WriteLine("{0}: triggers {1}", o.name, string.Join(" ", animator.triggers));
            }
            // PlayerHealth wins. EnemyHealth is read only when the object has no PlayerHealth.
            int? health = o.GetComponent<PlayerHealth>()?.currentHealth ?? o.GetComponent<EnemyHealth>()?.currentHealth;
            if (health != null)
            {
                Console.WriteLine("{0}: health {1} at {2}", o.name, health, o.transform.position);
            }
        }
        Console.WriteLine("fog {0}, density {1:0.00}", RenderSettings.fog ? "on" : "off", RenderSettings.fogDensity);
    }
}
