/*
 * Exercises the player's weapons through GunHandler, WeaponLauncher and GunController: hitting a
 * soldier, reloading from banked clips, the empty-clip click, cycling weapons, walk and idle
 * animations, pickups and held rifle fire. Ammo and clip counts are read from the WeaponLauncher
 * on each weapon's first child.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests : GameTest
{
    [Fact]
    public void ShotHitsTheSoldierInFrontAndReloadRefillsFromABankedClip()
    {
        Play();
        Engine.Run(6.1f);
        SoldierLogic soldier = Soldiers()[0];
        WeaponLauncher launcher = Launcher(hand.pistol);
        // Facing the soldier lets the single pistol shot hit it, taking one round from 12 and
        // leaving it 61 to 80 health.
        hand.transform.LookAt(soldier.transform);

        hand.ShootButtonPressed();
        Assert.Equal("pistol_shoot", Playing(hand.pistol));
        Assert.Equal(11, launcher.Ammo);
        Assert.InRange(soldier.health, 61, 80);

        hand.ReloadButtonPressed();
        Engine.Run(0.1f);
        Assert.True(hand.isReloading);
        Assert.Equal("pistol_reload", Playing(hand.pistol));
        // By 1.1 after the press the clip is full again and one banked clip is spent, 2 down to 1
        // in both counters; the reload flag clears by 1.6.
        Engine.Run(1);
        Assert.Equal(12, launcher.Ammo);
        Assert.Equal(1, launcher.numberOfClips);
        Assert.Equal(1, launcher.magsLeft);
        Engine.Run(0.5f);
        Assert.False(hand.isReloading);
    }

    [Fact]
    public void NoReloadOnAFullClipAndNoRefillWithoutABankedClip()
    {
        Play();
        WeaponLauncher launcher = Launcher(hand.pistol);
        // On a full clip the reload press does nothing.
        hand.ReloadButtonPressed();
        Engine.Run(0.1f);
        Assert.False(launcher.Reloading || hand.isReloading);

        // With no banked clips, twelve shots spaced 0.22 apart empty the clip; the thirteenth only
        // clicks, and no reload starts afterwards.
        launcher.numberOfClips = launcher.magsLeft = 0;
        for (int i = 0; i < 12; i++)
        {
            hand.ShootButtonPressed();
            Engine.Run(0.22f);
        }
        Assert.Equal(0, launcher.Ammo);
        hand.ShootButtonPressed();
        Assert.Equal("empty click", launcher.GetComponent<AudioSource>().oneShots.Last().name);
        Assert.Equal(12, launcher.GetComponent<AudioSource>().oneShots.Count(c => c.name == "shot"));
        Engine.Run(2);
        Assert.Equal(0, launcher.Ammo);
        Assert.False(launcher.Reloading);
    }

    [Fact]
    public void ChangeWeaponCyclesWithTheSpriteAndBankedClips()
    {
        Play();
        // A fresh ammo pickup raises banked clips from 2 to 3.
        Touch("Ammo");
        Assert.Equal(3, Launcher(hand.pistol).numberOfClips);

        string[] sprites = { "shotgun", "rifle", "pistol" };
        GameObject[] weapons = { hand.shotgun, hand.rifle, hand.pistol };
        // ChangeWeapon goes shotgun, rifle, pistol; at each step only the chosen weapon is active,
        // its sprite shows, and it reports the same 3 banked clips.
        for (int i = 0; i < 3; i++)
        {
            hand.ChangeWeapon();
            Engine.Run(Engine.frameTime);
            Assert.Equal(sprites[i], hand.currentWeaponImg.sprite.name);
            Assert.Equal(new[] { weapons[i] }, weapons.Where(w => w.activeInHierarchy));
            Assert.Equal(3, Launcher(weapons[i]).numberOfClips);
            Assert.Equal(3, Launcher(weapons[i]).magsLeft);
        }
    }

    [Fact]
    public void WalkingAndStandingCrossFadeTheWeaponsClips()
    {
        Play();
        hand.Walk();
        Engine.Run(Engine.frameTime);
        Assert.Equal("pistol_walk", Playing(hand.pistol));
        hand.StopWalking();
        Engine.Run(Engine.frameTime);
        Assert.Equal("pistol_idle", Playing(hand.pistol));

        // Standing still waits for the reload to finish: the pistol's clip, or the shotgun's start,
        // three loops and end (2.5 s here).
        foreach ((GameObject gun, float during, string clip) in new[] { (hand.pistol, 1f, "pistol_reload"), (hand.shotgun, 2.3f, "shotgun_reload_start") })
        {
            Launcher(gun).Ammo = 5;
            hand.ReloadButtonPressed();
            Engine.Run(during);
            Assert.Equal(clip, Playing(gun));
            Engine.Run(0.6f);
            // The idle clip name is the weapon's tag lowered plus "_idle"; ChangeWeapon then moves
            // from pistol to shotgun for the next pass.
            Assert.Equal(gun.tag.ToLower() + "_idle", Playing(gun));
            hand.ChangeWeapon();
            Engine.Run(0.3f);
        }
    }

    [Fact]
    public void PickupsGiveAmmoOrHealthAfterAHalfSecondGate()
    {
        Play();
        hand.health = 70;
        Touch("Health");
        Engine.Run(Engine.frameTime);
        // The health pickup restores health to 100 and is removed; here the label has no percent
        // sign.
        Assert.Equal(100, hand.health);
        Assert.Equal("100", hand.playerHealth.text);
        Assert.Equal(1, logic.items.transform.childCount);

        // This touch comes within half a second of the health pickup, so it gives nothing and the
        // pickup stays; 0.5 later the same pickup gives a clip and disappears.
        Touch("Ammo");
        Engine.Run(Engine.frameTime);
        Assert.Equal(2, Launcher(hand.pistol).numberOfClips);
        Engine.Run(0.5f);
        Touch("Ammo");
        Engine.Run(Engine.frameTime);
        Assert.Equal(3, Launcher(hand.pistol).numberOfClips);
        Assert.Equal(0, logic.items.transform.childCount);
    }

    [Fact]
    public void HeldRifleFiresAtItsFireRateAndGunControllerPlaysTheTagsClips()
    {
        Play();
        // Two changes move from pistol to rifle.
        hand.ChangeWeapon();
        Engine.Run(Engine.frameTime);
        hand.ChangeWeapon();
        Engine.Run(0.3f);
        GunController gun = hand.rifle.GetComponent<GunController>();
        WeaponLauncher launcher = Launcher(hand.rifle);

        // Holding fire for 0.5 leaves 24 or 25 rounds, and after release the count does not move.
        gun.rifle_Shooting = true;
        Engine.Run(0.5f);
        gun.rifle_Shooting = false;
        Assert.InRange(launcher.Ammo, 24, 25);
        int left = launcher.Ammo;
        Engine.Run(0.5f);
        Assert.Equal(left, launcher.Ammo);

        // Shoot takes one round at once and Reload starts its clip immediately.
        gun.Shoot();
        Assert.Equal("rifle_shoot", Playing(hand.rifle));
        Assert.Equal(left - 1, launcher.Ammo);
        gun.Reload();
        Assert.Equal("rifle_reload", Playing(hand.rifle));

        // On a shotgun the reload is start, loop, loop, end.
        GunController shotgun = hand.shotgun.AddComponent<GunController>();
        // Naming the three clips lets the played and queued names be compared.
        shotgun.reloadStartAnimation_Shotgun = new AnimationClip { name = "start" };
        shotgun.reloadLoopAnimation_Shotgun = new AnimationClip { name = "loop" };
        shotgun.reloadEndAnimation_Shotgun = new AnimationClip { name = "end" };
        shotgun.Reload();
        Assert.Equal("start", Playing(hand.shotgun));
        Assert.Equal(new[] { "loop", "loop", "end" }, hand.shotgun.GetComponent<Animation>().queued);
    }
}
