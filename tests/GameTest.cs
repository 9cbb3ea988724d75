using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program as example/ does, from a cleared engine, cleared preferences and an unpaid store,
// and fails when a script threw on the way.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        AdNetwork.BannerShown = false;
        AdNetwork.InterstitialsShown = 0;
        Store.AnswerPaid = false;
        UnityEngine.Random.InitState(7);
    }

    public void Dispose() => Assert.Empty(Host.Errors);

    protected static void Menu()
    {
        Program.Start();
        Program.Wait(2.1f);
    }

    protected static void Play()
    {
        Menu();
        Program.Execute("click MenuUI Play");
        Program.Wait(2.5f);
    }

    protected static void Run(string commands)
    {
        foreach (string line in commands.Split(';')) Program.Execute(line.Trim());
    }

    protected static GameObject Find(string name) => Host.Find(name);
    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static AudioClip LastSound => AudioManager.Instance.GetComponent<AudioSource>().lastPlayed;
}
