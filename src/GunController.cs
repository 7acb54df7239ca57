/*
 * Plays one weapon's animations and passes fire commands to the WeaponLauncher found in its
 * children. Reload picks its clips by this object's tag, Pistol, Shotgun or Rifle, and any other
 * tag does nothing. A tenth of a second after Start the weapon cross-fades to its equip clip. A
 * Rifle-tagged weapon fires on every frame while rifle_Shooting is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunController : MonoBehaviour
{
    private GameObject weaponLauncher;

    public AnimationClip shooting;

    [Header("Pistol Animation")]
    public AnimationClip reloadAnimation_Pistol;
    public AnimationClip walkAnimation_Pistol;

    [Header("Shotgun Animation")]
    public AnimationClip reloadStartAnimation_Shotgun;
    public AnimationClip reloadLoopAnimation_Shotgun;
    public AnimationClip reloadEndAnimation_Shotgun;
    public AnimationClip walkAnimation_Shotgun;

    [Header("Rifle Animation")]
    public AnimationClip reloadAnimation_Rifle;
    public AnimationClip walkAnimation_Rifle;

    [HideInInspector]
    public bool rifle_Shooting;

    void Start()
    {
        weaponLauncher = GetComponentInChildren<WeaponLauncher>().gameObject;
        StartCoroutine(goIdle());
    }

    void Update()
    {
        if(rifle_Shooting && this.tag == "Rifle")
        {
            Debug.Log("Rifle Shooting");
            weaponLauncher.GetComponent<WeaponLauncher>().Shoot();
        }
    }

    public void Shoot()
    {
        // Play with no clip name plays the Animation component's default clip.
        GetComponent<Animation>().Play();
        weaponLauncher.GetComponent<WeaponLauncher>().Shoot();
    }

    public void Reload()
    {
        Debug.Log(this.tag);
        if (this.tag == "Pistol")
        {
            GetComponent<Animation>().CrossFade(reloadAnimation_Pistol.name, 0.5f);
        }

        if(this.tag == "Shotgun")
        {
            GetComponent<Animation>().CrossFade(reloadStartAnimation_Shotgun.name, 0.5f);
            // The shotgun reload runs the start clip, the loop twice, then the end clip;
            // QueueMode.CompleteOthers makes each queued clip wait for the ones before it to
            // finish.
            GetComponent<Animation>().PlayQueued(reloadLoopAnimation_Shotgun.name, QueueMode.CompleteOthers);
            GetComponent<Animation>().PlayQueued(reloadLoopAnimation_Shotgun.name, QueueMode.CompleteOthers);
            GetComponent<Animation>().PlayQueued(reloadEndAnimation_Shotgun.name, QueueMode.CompleteOthers);
        }

        if(this.tag == "Rifle")
        {
            Debug.Log("Reload Rifle");
            GetComponent<Animation>().CrossFade(reloadAnimation_Rifle.name, 0.5f);
        }
    }

    IEnumerator goIdle()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<Animation>().CrossFade("equip", 0.5f);
    }
}
