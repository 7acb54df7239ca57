/*
 * Drives the game from text: it registers the built scenes, loads scene 1 and then scene 2, runs
 * one frame, then reads commands from standard input until input ends or a line reads quit. A line
 * is either "wait S", which runs S seconds of frames, or a word that Press turns into a call on
 * the live scripts followed by one frame. After each accepted line, Status prints one line read
 * from the current objects. Press and Status look objects up by name on every call, because a
 * scene load replaces them.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: loads the menu, then the game, and turns one command a line into the
/// buttons and keys the scripts answer to, printing what a player would see after each.
/// </summary>
public static class Program
{
    const string Commands = "wait S, play, shoot, reload, weapon, walk, stop, hold, release, aim, pickup, esc, pause, resume, replay, menu, more, quit";

    public static void Main()
    {
        Scenes.Register();
        // Engine.LoadScene builds each scene straight away, so the menu scene's objects are awoken
        // before the game scene is built; the Run after this gives the game scene's scripts their
        // Start.
        Engine.LoadScene(1);
        Engine.LoadScene(2);
        Run(Engine.frameTime);
        Console.WriteLine("Commands: " + Commands);
        Console.WriteLine(Status());
        string line;
        // A blank line is skipped without a status line, and "quit" is matched here, so it never
        // reaches Press.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // The number is read with the invariant culture, so "wait 1.5" runs Math.Round(1.5 /
            // 0.02) = 75 frames; a "wait" without a valid number falls through to Press, which has
            // no case for it, and is rejected.
            if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                Run(seconds);
            else if (!Press(words[0]))
            {
                Console.WriteLine("'" + line.Trim() + "' is not a command here. Commands: " + Commands);
                continue;
            }
            Console.WriteLine(Status());
        }
    }

    // A button or key in the scene now, then one frame.
    static bool Press(string command)
    {
        GameObject player = GameObject.Find("Player");
        GunHandler hand = player ? player.GetComponent<GunHandler>() : null;
        GameLogic logic = Find<GameLogic>("ScriptManager");
        LevelCompleted end = Find<LevelCompleted>("EndScreen");
        // Each when guard uses the object-to-bool conversion, so a command whose object is absent
        // or inactive falls to default and is rejected. Replay and menu try GameLogic first and
        // use the end screen only when no active ScriptManager is found.
        switch (command)
        {
            case "shoot" when hand: hand.ShootButtonPressed(); break;
            case "reload" when hand: hand.ReloadButtonPressed(); break;
            case "weapon" when hand: hand.ChangeWeapon(); break;
            case "walk" when hand: hand.Walk(); break;
            case "stop" when hand: hand.StopWalking(); break;
            // The flag is set on the rifle's GunController whichever weapon is out, and it stays
            // set across later commands until release clears it.
            case "hold" when hand: hand.rifle.GetComponent<GunController>().rifle_Shooting = true; break;
            case "release" when hand: hand.rifle.GetComponent<GunController>().rifle_Shooting = false; break;
            case "aim" when hand:
                GameObject soldier = Nearest(player, "enemies");
                if (soldier)
                    player.transform.LookAt(soldier.transform);
                break;
            case "pickup" when hand:
                GameObject pickup = Nearest(player, "items");
                if (pickup)
                    player.GetComponent<CharacterController>().Move(pickup.transform.position - player.transform.position);
                break;
            case "play": Engine.LoadScene(2); break;
            // The key is only queued; GetKeyDown sees it during the frame run below.
            case "esc": Engine.PressKey(KeyCode.Escape); break;
            case "pause" when logic: logic.pauseClicked(); break;
            case "resume" when logic: logic.resumeClicked(); break;
            case "replay" when logic: logic.replayClicked(); break;
            case "replay" when end: end.replayClicked(); break;
            case "menu" when logic: logic.mainMenuClicked(); break;
            case "menu" when end: end.mainMenuClicked(); break;
            case "more" when end: end.moreAppsClicked(); break;
            default: return false;
        }
        // One frame after every accepted command lets Update and coroutines react before Status
        // reads the scene.
        Run(Engine.frameTime);
        return true;
    }

    // A scene loaded at the end of the last frame gets one more, so that its objects have started.
    static void Run(float seconds)
    {
        int scene = Engine.LoadedScene;
        Engine.Run(seconds);
        if (Engine.LoadedScene != scene)
            Engine.Run(Engine.frameTime);
    }

    static T Find<T>(string name)
    {
        GameObject found = GameObject.Find(name);
        return found ? found.GetComponent<T>() : default;
    }

    /// <summary>
    /// Orders the holder's direct children by distance to the player; with no children the result
    /// is null.
    /// </summary>
    static GameObject Nearest(GameObject player, string holder)
    {
        return GameObject.Find(holder).transform.Cast<Transform>().Select(t => t.gameObject)
            .OrderBy(o => Vector3.Distance(o.transform.position, player.transform.position)).FirstOrDefault();
    }

    // One line of what the player sees, read from the live objects.
    public static string Status()
    {
        string music = Find<AudioSource>("MusicManager")?.isPlaying == true ? "music on" : "music off";
        GameObject player = GameObject.Find("Player");
        // Only the game scene builds a Player, so without one the line tells the end screen from
        // the menu by whether EndScreen is active.
        if (!player)
            return "[scene " + Engine.LoadedScene + "] " + (GameObject.Find("EndScreen") ? "end screen: menu, replay, more" : "menu: play") + " | " + music;

        GunHandler hand = player.GetComponent<GunHandler>();
        GameLogic logic = Find<GameLogic>("ScriptManager");
        string text = "[scene 2] wave " + logic.waveNumber;
        if (logic.timerContainer.activeInHierarchy)
            text += " | next wave in " + logic.waveWaitTime_txt.text;
        text += " | health " + hand.playerHealth.text;
        // The first active weapon in pistol, shotgun, rifle order is shown; the death camera text
        // appears when none is active or when the HUD, the first UI object, is hidden.
        GameObject weapon = new[] { hand.pistol, hand.shotgun, hand.rifle }.FirstOrDefault(w => w.activeInHierarchy);
        if (weapon && hand.UI[0].activeInHierarchy)
        {
            WeaponLauncher launcher = weapon.transform.GetComponentInChildren<WeaponLauncher>();
            // For the starting pistol this reads "pistol 12/12 +2 clips": the sprite name, rounds
            // in the clip over a full clip, then banked clips.
            text += " | " + hand.currentWeaponImg.sprite.name + " " + launcher.Ammo + "/" + launcher.AmmoMax + " +" + launcher.numberOfClips + " clips"
                + (hand.isReloading || launcher.Reloading ? " (reloading)" : "");
        }
        else
            text += " | HUD hidden, death camera";
        if (hand.blood.activeInHierarchy)
            text += " | blood";
        var soldiers = logic.enemies.transform.Cast<Transform>().Select(t => t.GetComponent<SoldierLogic>().health
            + "hp@" + Vector3.Distance(t.position, player.transform.position).ToString("0.0", CultureInfo.InvariantCulture) + "m");
        text += " | soldiers: " + (soldiers.Any() ? string.Join(", ", soldiers) : "none");
        // Pickups are listed by tag, so a freshly built game scene shows "Ammo,Health".
        text += " | pickups " + string.Join(",", logic.items.transform.Cast<Transform>().Select(t => t.gameObject.tag));
        return text + (logic.pauseCanvas.activeInHierarchy ? " | PAUSED" : "") + " | " + music;
    }
}
