using System;
using System.IO;
using System.Linq;
using Soomla.Profile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the start's scenes through its commands, with its own saved values, from a
/// freshly loaded scene.
/// </summary>
public abstract class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Network.peerType = NetworkPeerType.Disconnected;
        Network.connections = new NetworkPlayer[0];
        SoomlaProfile.loggedIn.Clear();
        ProfileEvents.OnLoginFinished = null;
        ProfileEvents.OnSocialActionFinished = null;
        Console.SetOut(output);
        Scenes.Setup();
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.path);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected int Printed(string line)
    {
        return output.ToString().Split(line).Length - 1;
    }

    protected static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static Text Text(string name)
    {
        return Get<Text>(name);
    }

    protected static GameObject[] Enemies
    {
        get { return Engine.objects.Where(o => o.name == "Enemy(Clone)").ToArray(); }
    }
}
