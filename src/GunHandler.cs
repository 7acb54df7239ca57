/*
 * Handles the player's weapons, health and pickups. gunEquipped cycles 1, 2, 3 and back to 1, and
 * decides which of pistol, shotgun or rifle gets the shoot and reload calls and which walk or idle
 * clip Update cross-fades on each frame. Ammo picked up goes straight to the equipped weapon's
 * launcher and is banked for the other two until ChangeWeapon switches to them. DecreaseHealth
 * applies random damage and flashes blood; at zero health it hides the UI, runs the death camera
 * and loads scene 4 after four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GunHandler : MonoBehaviour
{
    public Text playerHealth;
    public GameObject pistol;
    public GameObject shotgun;
    public GameObject rifle;
    public GameObject blood;

    [HideInInspector]
    public int health = 100;

    private int gunEquipped = 1; //1 = Pistol, 2 = Shotgun, 3 = Rifle
    [HideInInspector]
    public bool isWalking;
    [HideInInspector]
    public bool isReloading;

    /// <summary>
    /// Blocks further pickups for half a second after any controller contact.
    /// </summary>
    private bool itemPicked;
    /// <summary>
    /// Clips banked for weapons not in hand. They are added to that weapon's launcher when it is
    /// switched to, then reset to zero.
    /// </summary>
    private int pistolClips;
    private int shotgunClips;
    private int rifleClips;
    public AudioClip[] hurtSound;

    public Image currentWeaponImg;
    public Sprite[] weaponSprites;
    public GameObject[] UI;
    public GameObject mainCamera;
    public GameObject deathCamera;

    void Start()
    {
        EnableGun();
        playerHealth.text = "" + health;
    }

    void Update()
    {
        // Walking cross-fades the walk clip on every frame, even during a reload. Standing still
        // cross-fades idle only when not reloading, which leaves a reload clip free to finish.
        if (isWalking)
        {
            if (gunEquipped == 1)
            {
                pistol.GetComponent<Animation>().CrossFade(pistol.GetComponent<PistolController>().walkAnimation.name, 0.5f);
            }

            if (gunEquipped == 2)
            {
                shotgun.GetComponent<Animation>().CrossFade(shotgun.GetComponent<ShotgunController>().walkAnimation.name, 0.5f);
            }

            if (gunEquipped == 3)
            {
                rifle.GetComponent<Animation>().CrossFade(rifle.GetComponent<RifleController>().walkAnimation.name, 0.5f);
            }
        }

        if (!isWalking && !isReloading)
        {
            if (gunEquipped == 1)
            {
                pistol.GetComponent<Animation>().CrossFade(pistol.GetComponent<PistolController>().idleAnimation.name, 0.5f);
            }

            if (gunEquipped == 2)
            {
                shotgun.GetComponent<Animation>().CrossFade(shotgun.GetComponent<ShotgunController>().idleAnimation.name, 0.5f);
            }

            if (gunEquipped == 3)
            {
                rifle.GetComponent<Animation>().CrossFade(rifle.GetComponent<RifleController>().idleAnimation.name, 0.5f);
            }
        }
    }

    public void ShootButtonPressed()
    {
        if (gunEquipped == 1)
        {
            pistol.GetComponent<PistolController>().Shoot();
        }

        if (gunEquipped == 2)
        {
            shotgun.GetComponent<ShotgunController>().Shoot();
        }

        if (gunEquipped == 3)
        {
            rifle.GetComponent<RifleController>().Shoot();
        }
    }

    public void ReloadButtonPressed()
    {

        if (gunEquipped == 1)
        {
            pistol.GetComponent<PistolController>().Reload();
        }

        if (gunEquipped == 2)
        {
            shotgun.GetComponent<ShotgunController>().Reload();
        }

        if (gunEquipped == 3)
        {
            rifle.GetComponent<RifleController>().Reload();
        }
    }

    void EnableGun()
    {
        pistol.gameObject.SetActive(true);
    }

    public void Walk()
    {
        isWalking = true;
    }

    public void StopWalking()
    {
        isWalking = false;
    }

    public void ChangeWeapon()
    {
        // The else-if chain makes one call advance exactly one step. Each branch sets the sprite
        // at index new gun minus 1, calls MakeEquipDefault on the outgoing gun before disabling
        // it, and credits the banked clips to the incoming one.
        if (gunEquipped == 1)
        {
            currentWeaponImg.sprite = weaponSprites[1];
            gunEquipped = 2;
            pistol.GetComponent<PistolController>().MakeEquipDefault();
            pistol.gameObject.SetActive(false);

            shotgun.gameObject.SetActive(true);
           
            // Banked clips go to both numberOfClips and magsLeft and are then zeroed, so they are
            // not added twice. For example, two ammo pickups taken with the pistol in hand leave
            // shotgunClips at 2, and this switch adds 2 to each shotgun count.
            shotgun.GetComponent<ShotgunController>().launcher.GetComponent<WeaponLauncher>().numberOfClips += shotgunClips;
            shotgun.GetComponent<ShotgunController>().launcher.GetComponent<WeaponLauncher>().magsLeft += shotgunClips;
            shotgunClips = 0;

            StartCoroutine(shotgun.GetComponent<ShotgunController>().MakeShootDefault());

        }
        else if (gunEquipped == 2)
        {
            currentWeaponImg.sprite = weaponSprites[2];
            gunEquipped = 3;
            shotgun.GetComponent<ShotgunController>().MakeEquipDefault();
            shotgun.gameObject.SetActive(false);
            
            rifle.gameObject.SetActive(true);
           
            rifle.GetComponent<RifleController>().launcher.GetComponent<WeaponLauncher>().numberOfClips += rifleClips;
            rifle.GetComponent<RifleController>().launcher.GetComponent<WeaponLauncher>().magsLeft += rifleClips;
            rifleClips = 0;

            StartCoroutine(rifle.GetComponent<RifleController>().MakeShootDefault());

        }
        else if (gunEquipped == 3)
        {
            currentWeaponImg.sprite = weaponSprites[0];
            gunEquipped = 1;
            rifle.GetComponent<RifleController>().MakeEquipDefault();
            rifle.gameObject.SetActive(false);
           

            pistol.gameObject.SetActive(true);
           
            pistol.GetComponent<PistolController>().launcher.GetComponent<WeaponLauncher>().numberOfClips += pistolClips;
            pistol.GetComponent<PistolController>().launcher.GetComponent<WeaponLauncher>().magsLeft += pistolClips;
            pistolClips = 0;

            StartCoroutine(pistol.GetComponent<PistolController>().MakeShootDefault());
        }
    }

    void OnControllerColliderHit(ControllerColliderHit col)
    {


        // OnControllerColliderHit fires for each contact while the controller moves into a
        // collider. The flag lets one contact through per half second, and it is set for any
        // collider, not just items.
        if (!itemPicked)
        {
            itemPicked = true;

            if (col.gameObject.tag == "Ammo")
            {
                // The equipped weapon gets the clip at once, and each of the other two banks one.
                if (gunEquipped == 1)
                {
                    pistol.GetComponent<PistolController>().launcher.GetComponent<WeaponLauncher>().numberOfClips++;
                    pistol.GetComponent<PistolController>().launcher.GetComponent<WeaponLauncher>().magsLeft++;

                    shotgunClips++;
                    rifleClips++;
                }

                if (gunEquipped == 2)
                {
                    shotgun.GetComponent<ShotgunController>().launcher.GetComponent<WeaponLauncher>().numberOfClips++;
                    shotgun.GetComponent<ShotgunController>().launcher.GetComponent<WeaponLauncher>().magsLeft++;

                    pistolClips++;
                    rifleClips++;
                }

                if (gunEquipped == 3)
                {
                    rifle.GetComponent<RifleController>().launcher.GetComponent<WeaponLauncher>().numberOfClips++;
                    rifle.GetComponent<RifleController>().launcher.GetComponent<WeaponLauncher>().magsLeft++;

                    pistolClips++;
                    shotgunClips++;
                }

                Destroy(col.gameObject);
            }

            if (col.gameObject.tag == "Health")
            {
                // Adds 50 and caps the result, so 70 becomes 120 and then 100. At 100 nothing is
                // added, but the item is still consumed.
                if (health < 100)
                {
                    health = health + 50;

                    if (health > 100)
                    {
                        health = 100;
                    }
                }
                playerHealth.text = "" + health;
                Destroy(col.gameObject);
            }

            StartCoroutine(ResetItemPicked());
        }
    }

    IEnumerator ResetItemPicked()
    {
        yield return new WaitForSeconds(0.5f);
        itemPicked = false;
    }

    public void DecreaseHealth()
    {
        // Random.Range with int arguments excludes the maximum, so this returns 0 and the blood
        // branch runs on every hit while blood is not already showing. An active blood object also
        // suppresses the hurt sound until bloodoff hides it.
        int n = Random.Range(0, 1);

        if (n == 0)
        {
            if(!blood.activeInHierarchy)
            {
                blood.SetActive(true);
                PlaySound();
            StartCoroutine(bloodoff());
            }
        }

        // The int maximum is exclusive, so damage is 3, 4 or 5.
        int damage = Random.Range(3, 6);

        health = health - damage;
        // Clamped so the health display never goes negative; only the hit that ends the player
        // starts the death, not later hits during the death delay.
        if (health <= 0)
        {
            // For example, health 4 and damage 5 give -1, and -1 + 5 = 4 > 0 starts FinishGame. A
            // later hit from 0 for 3 gives -3 + 3 = 0, so it does not start it again.
            if (health + damage > 0)
                StartCoroutine(FinishGame());
            health = 0;
        }
       
        playerHealth.text = "" + health + "%";
    }

    IEnumerator FinishGame()
    {
        for(int j = 0; j < UI.Length; j++)
        {
            UI[j].gameObject.SetActive(false);
        }

        ActivateDeathCam();
        // WaitForSeconds uses scaled time, so a pause during this delay postpones the scene load.
        yield return new WaitForSeconds(4);
        SceneManager.LoadScene(4);
    }

    void PlaySound()
    {
        GetComponent<AudioSource>().PlayOneShot(hurtSound[Random.Range(0, hurtSound.Length)]);
    }

    void ActivateDeathCam()
    {
        mainCamera.gameObject.SetActive(false);
        deathCamera.gameObject.SetActive(true);
        deathCamera.GetComponent<Animation>().Play();
    }

    IEnumerator bloodoff()
    {
        // Hiding blood after half a second lets the next hit flash it and play a sound again.
        yield return new WaitForSeconds(0.5f);
        blood.SetActive(false);

    }
}
