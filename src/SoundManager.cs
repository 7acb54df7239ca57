using UnityEngine;

/// <summary>
/// Plays the short sounds: the button click and the soldiers' spawn and death, each as a one-shot
/// on this object's AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioClip buttonClick;
    public AudioClip zombieSpawn;
    public AudioClip zombieDeath;

    public void playSound()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);
    }

    public void Zombie_Spawn()
    {
        GetComponent<AudioSource>().PlayOneShot(zombieSpawn);
    }

    public void Zombie_Death()
    {
        GetComponent<AudioSource>().PlayOneShot(zombieDeath);
    }
}
