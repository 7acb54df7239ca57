/*
 * Runs the level-complete screen: Start resumes music and shows a cross-promotion and an
 * interstitial ad, and the button handlers play a click before loading a scene or showing more
 * apps. Each manager is found by object name, so those objects must exist.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleted : MonoBehaviour {

    void Start()
    {
        GameObject.Find("MusicManager").GetComponent<MusicManager>().resumeMusic();
        GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().showCPInterstatial();
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showInterstitialAd();
    }

    public void mainMenuClicked()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        // LoadScene takes effect at frame end, so the ad call below still runs.
        SceneManager.LoadScene(1);
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showInterstitialAd();
    }

    public void replayClicked()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        SceneManager.LoadScene(2);
    }

    public void moreAppsClicked()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showMoreApps();
    }


}
