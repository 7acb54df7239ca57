using UnityEngine;

/// <summary>
/// A gun's muzzle: holds the clip and the banked clips, fires a ray along its forward and reloads.
/// </summary>
public class WeaponLauncher : MonoBehaviour
{
    // Weapon controller, set by the controller in Start; told to play the reload animation
    [HideInInspector]
    public GameObject controller;

    // Rounds in the clip and a full clip
    public int Ammo = 10;
    public int AmmoMax = 10;

    // Banked clips; pickups and weapon switches grow both together
    public int numberOfClips = 2;
    public int magsLeft = 2;

    // Set to start a reload
    [HideInInspector]
    public bool Reloading;

    [Header("Settings")]
    public float fireRate = 0.2f;
    public float reloadTime = 1f;
    public AudioClip shotSound;

    private float nextFireTime;
    private bool reloadStarted;
    private float reloadEndTime;

    void Update()
    {
        if (!Reloading)
            return;

        if (!reloadStarted)
        {
            // Without a banked clip the clip stays as it is
            if (numberOfClips <= 0)
            {
                Reloading = false;
                return;
            }

            reloadStarted = true;
            reloadEndTime = Time.time + reloadTime;
            if (controller)
                controller.SendMessage("PlayReloadAnimation", SendMessageOptions.DontRequireReceiver);
        }
        else if (Time.time >= reloadEndTime)
        {
            Ammo = AmmoMax;
            numberOfClips--;
            magsLeft--;
            reloadStarted = false;
            Reloading = false;
        }
    }

    // Fires one round, at most once per fireRate; called every frame while the rifle is held
    public void Shoot()
    {
        if (Ammo <= 0 || Reloading || Time.time < nextFireTime)
            return;

        nextFireTime = Time.time + fireRate;
        Ammo--;
        GetComponent<AudioSource>().PlayOneShot(shotSound);

        // Whatever is hit takes damage if it can
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, 1000f))
            hit.collider.gameObject.SendMessageUpwards("DecreaseHealth", SendMessageOptions.DontRequireReceiver);

        // An emptied clip reloads by itself
        if (Ammo == 0)
            Reloading = true;
    }
}
