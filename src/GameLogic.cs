/*
 * Runs the wave loop of a round and its pause menu. After a one-second delay it measures each
 * spawn point's distance to the player, ranks the points nearest first into resultArray, shows a
 * countdown of waveWaitTime seconds, then spawns random soldier prefabs under enemies at the
 * nearest points and raises waveNumber. CheckEnemyCount, called from outside, restarts that chain
 * when one enemy child is left and replaces every pickup with a fresh random one. The pause,
 * resume, replay and main-menu handlers set Time.timeScale and load scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Picks the wave size in GetNumberofSoldiersToSpawn and is raised only after a wave has
    /// spawned.
    /// </summary>
    public int waveNumber = 1;
    private float waveWaitTime = 5f;
    public GameObject player;
    public GameObject[] soldierPrefabs;
    public GameObject[] spawnPoints;
    /// <summary>
    /// The length of distance sets how many of spawnPoints are measured and ranked. resultArray
    /// receives them nearest first, and a wave reads its first N entries, so both need at least as
    /// many entries as the largest wave, which is 10 from wave 10 on.
    /// </summary>
    public float[] distance;
    public GameObject[] resultArray;

    public GameObject[] pickupPoints;
    public GameObject enemies;
    public GameObject[] pickupItems;
    public GameObject items;

    private bool waitForWave;
    public Text waveWaitTime_txt;
    public GameObject timerContainer;
    private float waitTime;

    void Start()
    {
        GameObject.Find("MusicManager").GetComponent<MusicManager>().pauseMusic();
        StartCoroutine(waitToFormWave());
    }

    void Update()
    {
        if(waitForWave)
        {
            // Time.deltaTime is zero while Time.timeScale is 0, so the shown countdown freezes
            // during pause, in step with the scaled-time WaitForSeconds in CreateNewWave.
            waitTime -= Time.deltaTime;
            waveWaitTime_txt.text = "" + Mathf.RoundToInt(waitTime);
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape only opens the menu; closing it goes through resumeClicked.
            if(!pauseCanvas.activeInHierarchy)
             pauseClicked();
        }
    }

    IEnumerator waitToFormWave()
    {
        yield return new WaitForSeconds(1);
        MeasureSpawnDistances();
    }

    IEnumerator CreateNewWave()
    {
        waveWaitTime_txt.gameObject.SetActive(true);
        timerContainer.gameObject.SetActive(true);
        // Update ticks waitTime down only while waitForWave is set, so the flag is raised after
        // the starting value is in place and lowered once the wait ends.
        waitTime = waveWaitTime;
        waveWaitTime_txt.text = "" + waitTime;
        waitForWave = true;
        yield return new WaitForSeconds(waveWaitTime);
        waitForWave = false;
        waveWaitTime_txt.gameObject.SetActive(false);
        timerContainer.gameObject.SetActive(false);

        // The count is evaluated again on each pass, but waveNumber changes only after the loop,
        // so it stays fixed; soldier i appears at the i-th nearest spawn point.
        for(int i = 0; i < GetNumberofSoldiersToSpawn(); i++)
        {
            GameObject soldier = Instantiate(soldierPrefabs[Random.Range(0, soldierPrefabs.Length)],
                                                    resultArray[i].transform.position,
                                                    Quaternion.identity);
            soldier.transform.parent = enemies.transform;
        }
        waveNumber++;

    }

    public void CheckEnemyCount()
    {
        // Only a count of exactly one starts the next wave and the pickup refresh; any other
        // count, including zero, does nothing here.
        if(enemies.transform.childCount == 1)
        {
            StartCoroutine(waitToFormWave());
            DeletePickups();
        }
    }

    /// <summary>
    /// Wave sizes are 2 for wave 1, 3 for waves 2 and 3, equal to the wave number for waves 4 to 9,
    /// and 10 from wave 10 on. A waveNumber below 1 yields 0, so nothing spawns.
    /// </summary>
    int GetNumberofSoldiersToSpawn()
    {
        int numberOfSoldier = 0;

        if(waveNumber == 1)
            numberOfSoldier = 2;
        if(waveNumber == 2)
            numberOfSoldier = 3;
         if(waveNumber == 3)
            numberOfSoldier = 3;
        if(waveNumber == 4)
            numberOfSoldier = 4;
        if(waveNumber == 5)
            numberOfSoldier = 5;
        
        if(waveNumber == 6)
            numberOfSoldier = 6;
         if(waveNumber == 7)
            numberOfSoldier = 7;
        if(waveNumber == 8)
            numberOfSoldier = 8;
        if(waveNumber == 9)
            numberOfSoldier = 9;
        if(waveNumber >= 10)
            numberOfSoldier = 10;

            return numberOfSoldier;
    }

    void CreatePickupItems()
    {
        // Places one randomly chosen item prefab at every pickup point, parented under items.
        for(int i = 0; i < pickupPoints.Length; i++)
        {
            GameObject pickup = Instantiate(pickupItems[Random.Range(0, pickupItems.Length)],
                                                    pickupPoints[i].transform.position,
                                                    Quaternion.identity);
            pickup.transform.parent = items.transform;
        }
    }

    void DeletePickups()
    {
        if(items.transform.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so removing children does not disturb
            // this loop, and the old items still exist beside the new ones until then.
            foreach(Transform item in items.transform)
            {
                Destroy(item.gameObject);
            }
        }

        CreatePickupItems();
    }

    void MeasureSpawnDistances()
    {
        // Captured once so that OrderSpawnPoints recomputes distances from the same position and
        // exact float equality can match them.
        tempPlayerPosition = player.transform.position;

        for(int i = 0; i < distance.Length; i++)
        {
            distance[i] = Vector3.Distance(spawnPoints[i].transform.position, tempPlayerPosition);
        }

        // Sorting ascending puts the nearest first. For example, raw distances 12, 5 and 8 become
        // 5, 8 and 12, and OrderSpawnPoints then fills resultArray with spawnPoints[1],
        // spawnPoints[2] and spawnPoints[0].
        System.Array.Sort(distance);
        OrderSpawnPoints();

    }

    void OrderSpawnPoints()
    {
        // Each sorted distance is matched back to its point by recomputing every distance. When
        // two points tie, the later j overwrites the earlier one, so both ranked slots hold the
        // same point.
        for(int i = 0; i < distance.Length; i++)
        {
            for(int j = 0; j < distance.Length; j++)
            {
                if(Vector3.Distance(tempPlayerPosition, spawnPoints[j].transform.position) == distance[i])
                {
                    resultArray[i] = spawnPoints[j];
                }
            }
        }
        // Ranking always leads straight into the wave countdown, so each call of
        // MeasureSpawnDistances starts exactly one wave.
        StartCoroutine(CreateNewWave());
    }
    public GameObject pauseCanvas;
    private Vector3 tempPlayerPosition;


  public void pauseClicked()
  {

      GameObject.Find("MusicManager").GetComponent<MusicManager>().resumeMusic();
      pauseCanvas.gameObject.SetActive(true);
      // A time scale of 0 also halts the wave countdown and every scaled WaitForSeconds until a
      // handler sets it back to 1.
      Time.timeScale = 0;

     GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showInterstitialAd();


  }

  public void resumeClicked()
  {
      GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
      pauseCanvas.gameObject.SetActive(false);
      Time.timeScale = 1;
  }

  public void replayClicked()
  {
    GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
    Time.timeScale = 1;
    // Time.timeScale keeps its value across scene loads, so it is reset before scene index 2 is
    // loaded.
    SceneManager.LoadScene(2);
  }

  public void mainMenuClicked()
  {
      GameObject.Find("MusicManager").GetComponent<MusicManager>().resumeMusic();
      GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
      Time.timeScale = 1;
      SceneManager.LoadScene(1);
      // LoadScene completes on the next frame, so this lookup still runs against the current
      // scene.
      GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showInterstitialAd();
  }
}
