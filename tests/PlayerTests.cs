/*
 * Checks the player and soldiers in combat through the GameTest fixture: a hit on the player, a
 * soldier's approach, shooting and death, the player's death leading to the end screen, the
 * PainFade overlay on its own object, and the end screen's ads and buttons. Timings are checked by
 * running just short of and just past each expected moment.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void HitShowsBloodPlaysAHurtSoundAndLowersHealth()
    {
        Play();
        hand.DecreaseHealth();
        Assert.True(hand.blood.activeInHierarchy);
        Assert.Single(hand.GetComponent<AudioSource>().oneShots);
        // One hit leaves health between 95 and 97, and the label shows it with a percent sign.
        Assert.InRange(hand.health, 95, 97);
        Assert.Equal(hand.health + "%", hand.playerHealth.text);
        Engine.Run(0.52f);
        Assert.False(hand.blood.activeInHierarchy);
    }

    [Fact]
    public void SoldierRunsInShootsWhenInRangeAndDiesAfterEnoughHits()
    {
        Play();
        Engine.Run(6.1f);
        SoldierLogic soldier = Soldiers()[0];
        float start = DistanceToPlayer(soldier);
        Engine.Run(0.5f);
        Assert.True(DistanceToPlayer(soldier) < start);
        Assert.Equal("run", Playing(soldier.gameObject));

        // The soldier stops between 7.9 and 8 from the player, switches to shooting, and its agent
        // speed is set to 0.
        Engine.Run(3);
        Assert.InRange(DistanceToPlayer(soldier), 7.9f, 8);
        Assert.Equal("shooting", Playing(soldier.gameObject));
        Assert.Equal(0, soldier.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);

        // One hit leaves a soldier between 61 and 80 health; Kill then keeps hitting until health
        // reaches 0.
        soldier.DecreaseHealth();
        Assert.InRange(soldier.health, 61, 80);
        Kill(soldier);
        Assert.StartsWith("death_", Playing(soldier.gameObject));
        Assert.Equal(1, Played("SoundManager", "death"));
        // The body stays 2.9 after death and is destroyed by 3.1.
        Engine.Run(2.9f);
        Assert.True(soldier);
        Engine.Run(0.2f);
        Assert.False(soldier);
    }

    [Fact]
    public void SoldiersInRangeShootThePlayerDeadThenIdleAndTheEndScreenComes()
    {
        Play();
        Engine.Run(10);
        Assert.InRange(hand.health, 1, 99);
        // At most 3000 frames run, stopping as soon as the soldiers' fire brings health to 0.
        for (int frame = 0; frame < 3000 && hand.health > 0; frame++)
            Engine.Run(Engine.frameTime);
        Assert.Equal("0%", hand.playerHealth.text);
        Assert.False(hand.UI[0].activeInHierarchy);
        Assert.Equal("death_camera", Playing(hand.deathCamera));

        Engine.Run(0.1f);
        Assert.All(Soldiers(), s => Assert.Equal("idle", Playing(s.gameObject)));
        // The end scene 4 loads between 3.9 and 4.1 after death.
        Engine.Run(3.8f);
        Assert.Equal(2, Engine.LoadedScene);
        Engine.Run(0.2f);
        Assert.Equal(4, Engine.LoadedScene);
    }

    [Fact]
    public void PainFadeShowsTheColourAndFadesOut()
    {
        PainFade fade = new GameObject("Pain").AddComponent<PainFade>();
        fade.painFadeObj = fade.gameObject;
        var texture = new Texture2D(1, 1);
        fade.FadeIn(new Color(1, 0, 0, 0.8f), texture, 2);
        Assert.Equal(1, texture.GetPixel(0, 0).r);
        Assert.Same(texture, fade.GetComponent<GUITexture>().texture);

        Engine.Run(1);
        // Alpha fades from 0.8 over 2 units, so halfway it is about 0.4; just past 2 the object is
        // destroyed.
        Assert.InRange(fade.GetComponent<GUITexture>().color.a, 0.38f, 0.42f);
        Engine.Run(1.1f);
        Assert.False(fade.gameObject);
    }

    [Fact]
    public void EndScreenAsksForAdsAndItsButtonsLeave()
    {
        Play();
        Engine.LoadScene(4);
        Engine.Run(Engine.frameTime);
        Assert.True(Find<AudioSource>("MusicManager").isPlaying);
        Assert.Equal(1, Logged("cross-promotion"));
        Assert.Equal(1, Logged("interstitial ad"));

        LevelCompleted end = Find<LevelCompleted>("EndScreen");
        end.moreAppsClicked();
        Assert.Equal(1, Logged("more apps"));
        end.replayClicked();
        Engine.Run(Engine.frameTime);
        Assert.Equal(2, Engine.LoadedScene);

        Engine.LoadScene(4);
        Engine.Run(Engine.frameTime);
        Find<LevelCompleted>("EndScreen").mainMenuClicked();
        Engine.Run(Engine.frameTime);
        Assert.Equal(1, Engine.LoadedScene);
        // Each of the three button presses plays one click.
        Assert.Equal(3, Logged("interstitial ad"));
        Assert.Equal(3, Played("SoundManager", "click"));
    }
}
