using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine is static, like Unity's: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine with its own prefs file and the example's scenes, with the
/// menu loaded; Play() goes on to the game as a player does.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();
    protected GunHandler hand;
    protected GameLogic logic;

    protected GameTest()
    {
        Engine.Reset();
        Engine.PrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        Console.SetOut(log);
        Scenes.Register();
        Engine.LoadScene(1);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(Engine.PrefsPath);
    }

    protected void Play()
    {
        Engine.LoadScene(2);
        Engine.Run(Engine.frameTime);
        hand = Find<GunHandler>("Player");
        logic = Find<GameLogic>("ScriptManager");
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected int Logged(string text) => Regex.Matches(log.ToString(), text).Count;
    protected static int Played(string holder, string sound) => Find<AudioSource>(holder).oneShots.Count(c => c.name == sound);
    protected static WeaponLauncher Launcher(GameObject weapon) => weapon.transform.GetChild(0).GetComponent<WeaponLauncher>();
    protected static string Playing(GameObject o) => o.GetComponent<Animation>().playing;
    protected SoldierLogic[] Soldiers() => logic.enemies.transform.Cast<Transform>().Select(t => t.GetComponent<SoldierLogic>()).ToArray();
    protected float DistanceToPlayer(Component c) => Vector3.Distance(c.transform.position, hand.transform.position);

    protected static void Kill(SoldierLogic soldier)
    {
        while (soldier.health > 0)
            soldier.DecreaseHealth();
    }

    // The player runs into the pickup with this tag.
    protected void Touch(string tag)
    {
        Transform pickup = logic.items.transform.Cast<Transform>().First(t => t.gameObject.tag == tag);
        hand.GetComponent<CharacterController>().Move(pickup.position - hand.transform.position);
    }
}
