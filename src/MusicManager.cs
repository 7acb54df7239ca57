using UnityEngine;

/// <summary>
/// Plays the background music on this object's AudioSource. The game scene pauses it; the menus
/// resume it.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public void pauseMusic()
    {
        GetComponent<AudioSource>().Pause();
    }

    public void resumeMusic()
    {
        // Plays on from where it was paused; music that is already playing goes on as it is.
        GetComponent<AudioSource>().UnPause();
    }
}
