/*
 * Keeps one game object alive across scene loads and, on the first run, seeds PlayerPrefs with
 * lock flags and time values for ten levels. Awake destroys any later copy while a registered
 * instance exists. OnDestroy clears the static reference only for that registered object, so a
 * fresh copy can register afterwards.
 */
using UnityEngine;

public class GlobalGameObject : MonoBehaviour
{
    void Awake()
    {
        // instance is static, so a copy placed in a later scene finds the first one and removes
        // itself at once.
        if(instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }

	void Start ()
    {
        if(!PlayerPrefs.HasKey("settingsDone66")) // -----------------------here we say that for the first time, the value will be set, and ether levels will be locked except for the firts one
        {
            PlayerPrefs.SetInt("settingsDone66", 2000);
            PlayerPrefs.SetInt("level1Locked", 0);
            PlayerPrefs.SetInt("level2Locked", 1);
            PlayerPrefs.SetInt("level3Locked", 1);
            PlayerPrefs.SetInt("level4Locked", 1);
            PlayerPrefs.SetInt("level5Locked", 1);
            PlayerPrefs.SetInt("level6Locked", 1);
            PlayerPrefs.SetInt("level7Locked", 1);
            PlayerPrefs.SetInt("level8Locked", 1);
            PlayerPrefs.SetInt("level9Locked", 1);
            PlayerPrefs.SetInt("level10Locked", 1);
            // This block does not run again once the key exists, so edits to these values reach
            // only devices that lack it.
            PlayerPrefs.SetFloat("level1Time", 300);
            PlayerPrefs.SetFloat("level2Time", 350);
            PlayerPrefs.SetFloat("level3Time", 470);
            PlayerPrefs.SetFloat("level4Time", 560);
            PlayerPrefs.SetFloat("level5Time", 680);
            PlayerPrefs.SetFloat("level6Time", 700);
            PlayerPrefs.SetFloat("level7Time", 800);
            PlayerPrefs.SetFloat("level8Time", 900);
            PlayerPrefs.SetFloat("level9Time", 800);
            PlayerPrefs.SetFloat("level10Time", 700);


            // Save writes the values to storage now instead of at application quit.
            PlayerPrefs.Save();
        }

        DontDestroyOnLoad(gameObject);

    }

    void OnDestroy()
    {
        // Checking identity keeps a destroyed duplicate from clearing the reference held by the
        // surviving instance.
        if(instance == this)
        {
            instance = null;
        }

    }

    static GlobalGameObject instance = null;

}
