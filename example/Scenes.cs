/*
 * Builds each scene's objects in code: Register maps build indices 1, 2 and 4 to builders that the
 * engine calls when that scene loads. The builders make named objects with Make, attach components
 * and fill their public fields with blank clips and sounds from Clip and Sound. Launcher and
 * Weapon assemble the guns, and Launcher also arms the soldier prefab. Program looks objects up by
 * the names chosen here, such as Player, ScriptManager, enemies, items and EndScreen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes in code, as the editor's scene files would hold them: scene 1 the global
/// objects, scene 2 the game, scene 4 the end screen. Art and sounds are blank named placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene(1, Menu);
        Engine.RegisterScene(2, Game);
        Engine.RegisterScene(4, () => Make("EndScreen", null).AddComponent<LevelCompleted>());
    }

    /// <summary>
    /// x and z are world coordinates: the position is set before the parent, and setting the parent
    /// keeps the world position, so an object made at (4, 0, -3) stays there whatever its parent's
    /// position.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x = 0, float z = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, 0, z);
        go.transform.parent = parent?.transform;
        return go;
    }

    static AnimationClip Clip(string name, float length = 0.5f) => new AnimationClip { name = name, length = length };
    static AudioClip Sound(string name) => new AudioClip { name = name };

    static void Menu()
    {
        GameObject globals = Make("GlobalGameObject", null);
        globals.AddComponent<GlobalGameObject>();
        GameObject music = Make("MusicManager", globals);
        music.AddComponent<MusicManager>();
        // Only the music source gets a clip, so it is the one that starts playing when it wakes;
        // the sound source plays only one-shots.
        music.AddComponent<AudioSource>().clip = Sound("menu music");
        SoundManager sounds = Make("SoundManager", globals).AddComponent<SoundManager>();
        sounds.gameObject.AddComponent<AudioSource>();
        sounds.buttonClick = Sound("click");
        sounds.zombieSpawn = Sound("spawn");
        sounds.zombieDeath = Sound("death");
        Make("AdsInAppManager", globals).AddComponent<AdsInappManager>();
        Make("CrossPromotion", globals).AddComponent<CrossPromotion>();
    }

    /// <summary>
    /// Starts with a full clip and equal counts in numberOfClips and magsLeft, so (12, 2) reads
    /// 12/12 with 2 banked clips. WeaponLauncher.Shoot plays its shot on the AudioSource added to
    /// the same object.
    /// </summary>
    static WeaponLauncher Launcher(GameObject parent, int ammo, int clips, float fireRate)
    {
        GameObject muzzle = Make("Launcher", parent);
        muzzle.AddComponent<AudioSource>();
        var launcher = muzzle.AddComponent<WeaponLauncher>();
        launcher.Ammo = launcher.AmmoMax = ammo;
        launcher.numberOfClips = launcher.magsLeft = clips;
        launcher.fireRate = fireRate;
        launcher.shotSound = Sound("shot");
        return launcher;
    }

    // A weapon with its own controller, animations and launcher.
    static GameObject Weapon(string tag, GameObject camera, int ammo, float fireRate, bool active)
    {
        // Named and tagged with its tag and parented to the camera, so every weapon sits at the
        // player's position and faces the player's way.
        GameObject weapon = Make(tag, camera, tag: tag);
        weapon.SetActive(active);
        string w = tag.ToLower();
        Animation anim = weapon.AddComponent<Animation>();
        // Clip names come from the lower-cased tag, such as "rifle_reload" at 1.5 seconds; the
        // shoot clip is also the Animation's default clip.
        AnimationClip shoot = anim.clip = Clip(w + "_shoot"), reload = Clip(w + "_reload", 1.5f), walk = Clip(w + "_walk");
        AnimationClip run = Clip(w + "_run"), equip = Clip("equip"), idle = Clip(w + "_idle");
        GameObject launcher = Launcher(weapon, ammo, 2, fireRate).gameObject;
        AudioClip empty = Sound("empty click");
        // Any tag other than Pistol or Shotgun builds a rifle. The shotgun takes three reload
        // clips (start, loop and end) instead of one. Only the rifle also gets a GunController,
        // whose rifle_Shooting flag Program's hold and release commands set.
        if (tag == "Pistol")
        {
            var c = weapon.AddComponent<PistolController>();
            (c.shootAnimation, c.reloadAnimation, c.walkAnimation, c.runAnimation, c.equipAnimation, c.idleAnimation) = (shoot, reload, walk, run, equip, idle);
            (c.launcher, c.fireEmptyClip) = (launcher, empty);
        }
        else if (tag == "Shotgun")
        {
            var c = weapon.AddComponent<ShotgunController>();
            (c.shootAnimation, c.walkAnimation, c.runAnimation, c.equipAnimation, c.idleAnimation) = (shoot, walk, run, equip, idle);
            (c.reloadStartAnimation, c.reloadLoopAnimation, c.reloadEndAnimation) = (Clip("shotgun_reload_start"), Clip("shotgun_reload_loop"), Clip("shotgun_reload_end"));
            (c.launcher, c.fireEmptyClip) = (launcher, empty);
        }
        else
        {
            var c = weapon.AddComponent<RifleController>();
            (c.shootAnimation, c.reloadAnimation, c.walkAnimation, c.runAnimation, c.equipAnimation, c.idleAnimation) = (shoot, reload, walk, run, equip, idle);
            (c.launcher, c.fireEmptyClip) = (launcher, empty);
            var hold = weapon.AddComponent<GunController>();
            (hold.shooting, hold.reloadAnimation_Rifle, hold.walkAnimation_Rifle) = (shoot, reload, walk);
        }
        return weapon;
    }

    static void Game()
    {
        GameObject player = Make("Player", null);
        player.AddComponent<CharacterController>();
        player.AddComponent<AudioSource>();
        GunHandler hand = player.AddComponent<GunHandler>();
        GameObject camera = Make("Main Camera", player);
        Make("Target", player);
        (hand.pistol, hand.shotgun, hand.rifle) = (Weapon("Pistol", camera, 12, 0.2f, true), Weapon("Shotgun", camera, 6, 0.8f, false), Weapon("Rifle", camera, 30, 0.1f, false));
        hand.mainCamera = camera;
        hand.deathCamera = Make("Death Camera", null);
        hand.deathCamera.AddComponent<Animation>().clip = Clip("death_camera", 4);
        hand.deathCamera.SetActive(false);
        hand.hurtSound = new[] { Sound("hurt 1"), Sound("hurt 2") };

        GameObject hud = Make("HUD", null);
        hand.playerHealth = Make("Health", hud).AddComponent<Text>();
        hand.currentWeaponImg = Make("Weapon", hud).AddComponent<Image>();
        // Status prints these names as the weapon; index 0 matches the pistol that starts out.
        hand.weaponSprites = new[] { new Sprite { name = "pistol" }, new Sprite { name = "shotgun" }, new Sprite { name = "rifle" } };
        hand.currentWeaponImg.sprite = hand.weaponSprites[0];
        hand.blood = Make("Blood", hud);
        hand.blood.SetActive(false);
        // UI holds only the HUD, the object Status checks to tell play from the death camera.
        hand.UI = new[] { hud };

        // Prefabs sit under an inactive root, so only their copies run.
        GameObject prefabs = Make("Prefabs", null);
        prefabs.SetActive(false);
        // The Collider lets rays hit the soldier, and the DecreaseHealth message sent upwards from
        // the hit then reaches the SoldierLogic on the same object.
        GameObject soldier = Make("Soldier", prefabs);
        soldier.AddComponent<Collider>();
        soldier.AddComponent<Animation>();
        soldier.AddComponent<NavMeshAgent>();
        var ai = soldier.AddComponent<SoldierLogic>();
        (ai.distanceToAttack, ai.runSpeed) = (8, 3);
        (ai.runAnimation, ai.shootingAnimation, ai.dieAnimation, ai.idleAnimation) = ("run", "shooting", "die", "idle");
        ai.deathAnimations = new[] { Clip("death_back", 1), Clip("death_front", 1) };
        // The launcher sits at the soldier's centre, inside its own collider, which rays that
        // start inside do not hit; it holds 30 rounds and 100 banked clips and fires once a
        // second.
        Launcher(soldier, 30, 100, 1f);
        Make("Eyes", soldier).AddComponent<Raycast>();
        // Tagged Ammo and Health; each needs a Collider for CharacterController.Move to report
        // touching it.
        GameObject[] pickups = { Make("Ammo", prefabs, tag: "Ammo"), Make("Health", prefabs, tag: "Health") };
        foreach (GameObject p in pickups)
            p.AddComponent<Collider>();

        GameLogic logic = Make("ScriptManager", null).AddComponent<GameLogic>();
        logic.player = player;
        logic.soldierPrefabs = new[] { soldier };
        // Ten spawn points at different distances, as waves grow to ten soldiers.
        logic.spawnPoints = Enumerable.Range(0, 10).Select(i => Make("SpawnPoint" + i, null,
            (float)Math.Sin(i * 2.4) * (14 + 2 * i), (float)Math.Cos(i * 2.4) * (14 + 2 * i))).ToArray();
        logic.distance = new float[10];
        logic.resultArray = new GameObject[10];
        logic.pickupPoints = new[] { Make("PickupPoint0", null, 4, -3), Make("PickupPoint1", null, -4, -3) };
        logic.pickupItems = pickups;
        logic.enemies = Make("enemies", null);
        logic.items = Make("items", null);
        // Pickup i goes to pickup point i, putting Ammo at (4, 0, -3) and Health at (-4, 0, -3).
        // These are new objects carrying the prefab's name and tag, not clones of it.
        for (int i = 0; i < pickups.Length; i++)
        {
            Vector3 at = logic.pickupPoints[i].transform.position;
            Make(pickups[i].name, logic.items, at.x, at.z, pickups[i].tag).AddComponent<Collider>();
        }
        logic.timerContainer = Make("TimerContainer", null);
        logic.waveWaitTime_txt = Make("WaveTimer", logic.timerContainer).AddComponent<Text>();
        // Both start hidden; Status shows the wave timer and PAUSED only while these are active.
        logic.timerContainer.SetActive(false);
        logic.pauseCanvas = Make("PauseCanvas", null);
        logic.pauseCanvas.SetActive(false);
    }
}
