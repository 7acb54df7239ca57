/*
 * Runs the game scene's wave loop through the GameTest fixture: the countdown, soldiers placed at
 * the spawn points nearest the player, a new wave and fresh pickups once every soldier dies,
 * pausing, replaying and leaving to the menu. The last case checks that the global object survives
 * scene loads and writes its prefs defaults only once.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameLogicTests : GameTest
{
    [Fact]
    public void WaveSpawnsAtTheNearestSpawnPointsAfterTheCountdown()
    {
        Play();
        Assert.False(Find<AudioSource>("MusicManager").isPlaying);

        // One unit into the wave the timer reads 5 and two units later 3, so the shown countdown
        // drops by one per unit of run time.
        Engine.Run(1);
        var nearest = logic.spawnPoints.OrderBy(p => DistanceToPlayer(p.transform)).ToArray();
        Assert.Equal(nearest, logic.resultArray);
        Assert.True(logic.timerContainer.activeInHierarchy);
        Assert.Equal("5", logic.waveWaitTime_txt.text);
        Engine.Run(2);
        Assert.Equal("3", logic.waveWaitTime_txt.text);

        // Three more units bring the total to 6, when the timer hides and two soldiers appear,
        // each within 0.1 of its matching nearest spawn point.
        Engine.Run(3);
        Assert.False(logic.timerContainer.activeInHierarchy);
        SoldierLogic[] soldiers = Soldiers();
        Assert.Equal(2, soldiers.Length);
        Assert.All(soldiers.Zip(nearest), p => Assert.True(Vector3.Distance(p.First.transform.position, p.Second.transform.position) < 0.1f));
        // One frame later the spawn sound has played once per soldier and the wave number has
        // moved from 1 to 2.
        Engine.Run(Engine.frameTime);
        Assert.Equal(2, Played("SoundManager", "spawn"));
        Assert.Equal(2, logic.waveNumber);
    }

    [Theory]
    [InlineData(3, 3)]
    [InlineData(12, 10)]
    public void SoldiersPerWave(int wave, int soldiers)
    {
        Play();
        // Setting the wave before the countdown ends decides its size: wave 3 brings 3 soldiers,
        // while wave 12 brings only 10.
        logic.waveNumber = wave;
        Engine.Run(6.1f);
        Assert.Equal(soldiers, logic.enemies.transform.childCount);
    }

    [Fact]
    public void KillingTheLastSoldierStartsTheNextWaveAndRenewsThePickups()
    {
        Play();
        Engine.Run(6.1f);
        Transform[] oldPickups = logic.items.transform.Cast<Transform>().ToArray();
        SoldierLogic[] soldiers = Soldiers();

        Kill(soldiers[0]);
        // With one soldier still alive no new countdown starts.
        Engine.Run(1.1f);
        Assert.False(logic.timerContainer.activeInHierarchy);

        // Within 3 s of the first, while its body is still there.
        Kill(soldiers[1]);
        Engine.Run(1.1f);
        Assert.True(logic.timerContainer.activeInHierarchy);
        // A destroyed Unity object compares false, so every old pickup must be gone, with new ones
        // at the pickup points in the same order.
        Assert.All(oldPickups, p => Assert.False(p));
        Assert.Equal(logic.pickupPoints.Select(p => p.transform.position), logic.items.transform.Cast<Transform>().Select(t => t.position));
    }

    [Fact]
    public void PauseStopsTheGameUntilResumed()
    {
        Play();
        Engine.Run(3);
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(Engine.frameTime);
        Assert.True(logic.pauseCanvas.activeInHierarchy);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find<AudioSource>("MusicManager").isPlaying);
        Assert.Equal(1, Logged("interstitial ad"));

        // The countdown and the wave wait, and Escape does nothing more.
        string countdown = logic.waveWaitTime_txt.text;
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(5);
        Assert.Equal(countdown, logic.waveWaitTime_txt.text);
        Assert.Equal(0, logic.enemies.transform.childCount);
        Assert.Equal(1, Logged("interstitial ad"));

        // Resuming plays a click; the countdown had run 3 units before the pause, so 3.1 more
        // reaches the wave of two soldiers.
        logic.resumeClicked();
        Assert.False(logic.pauseCanvas.activeInHierarchy);
        Assert.Equal(1, Played("SoundManager", "click"));
        Engine.Run(3.1f);
        Assert.Equal(2, logic.enemies.transform.childCount);
    }

    [Fact]
    public void ReplayRestartsTheGameAndMainMenuLeavesIt()
    {
        Play();
        Engine.Run(7);
        logic.pauseClicked();
        logic.replayClicked();
        Engine.Run(2 * Engine.frameTime);
        Assert.Equal(1, Time.timeScale);
        GameLogic replayed = Find<GameLogic>("ScriptManager");
        Assert.NotSame(logic, replayed);
        Assert.Equal(1, replayed.waveNumber);

        replayed.mainMenuClicked();
        Engine.Run(Engine.frameTime);
        Assert.Equal(1, Engine.LoadedScene);
        Assert.Null(GameObject.Find("Player"));
        Assert.True(Find<AudioSource>("MusicManager").isPlaying);
        Assert.Equal(2, Logged("interstitial ad"));
    }

    [Fact]
    public void GlobalObjectOutlivesSceneLoadsAndWritesDefaultsOnce()
    {
        // One frame on the menu writes the default level2Locked of 1 as a tab-separated name, type
        // and value line.
        Engine.Run(Engine.frameTime);
        Assert.Contains("level2Locked\tint\t1", File.ReadAllLines(Engine.PrefsPath));

        // Renaming marks the first global object, so after Play and a menu reload it can be told
        // apart and no second GlobalGameObject remains.
        GameObject.Find("GlobalGameObject").name = "first";
        Play();
        Engine.LoadScene(1);
        Assert.True(GameObject.Find("first"));
        Assert.Null(GameObject.Find("GlobalGameObject"));

        // Saved progress survives the next run's defaults.
        PlayerPrefs.SetInt("level2Locked", 0);
        PlayerPrefs.Save();
        // Reset and a fresh menu load stand for the next run, whose defaults must leave the saved
        // 0 alone.
        Engine.Reset();
        Engine.LoadScene(1);
        Engine.Run(Engine.frameTime);
        Assert.Equal(0, PlayerPrefs.GetInt("level2Locked"));
    }
}
