using UnityEngine;
using System.Collections;

/// <summary>
/// Special rifle controller
/// </summary>
public class RifleController : MonoBehaviour
{	
	// Animation component
	private Animation anim;

	// Animation
	[Header("Animations")]
	public AnimationClip shootAnimation;
	public AnimationClip reloadAnimation;
	public AnimationClip walkAnimation;
	public AnimationClip runAnimation;
	public AnimationClip equipAnimation;
	public AnimationClip idleAnimation;

	// Launcher
	public GameObject launcher;

	// Shoot empty gun sounds
	public AudioClip fireEmptyClip;

	void Start ()
    {
		// Animation component
		anim = gameObject.GetComponent<Animation>();
		
		// Weapon launcher
		launcher.GetComponent<WeaponLauncher>().controller = gameObject;
		
		// Make shoot animation default state
		StartCoroutine(MakeShootDefault());
	}

	void Update ()
    {
	}

	//Make the default shooting animation
	public IEnumerator MakeShootDefault()
	{
		// Waits 0.2 seconds so the equip animation set as default is not replaced at once.
		yield return new WaitForSeconds(0.2f);

		//Make default state
		anim.clip = shootAnimation;
	}

    // Shoot
    public void Shoot ()
    {
		// With no ammo the shot is replaced by the empty-click sound, and the launcher is never
		// called.
		if (launcher.GetComponent<WeaponLauncher>().Ammo > 0) 
        {
			//Animation component
			anim.Play();
			
			//Launcher
			launcher.GetComponent<WeaponLauncher>().Shoot();
		} 
		else 
		{
			launcher.GetComponent<AudioSource>().PlayOneShot(fireEmptyClip);
		}
	}

	/// <summary>
	/// Only marks the launcher as reloading when the clip is below its maximum.
	/// </summary>
	public void Reload()
	{
		//Reload
		if (launcher.GetComponent<WeaponLauncher>().Ammo < launcher.GetComponent<WeaponLauncher>().AmmoMax) 
        {
			//Weapon launcher
			launcher.GetComponent<WeaponLauncher>().Reloading = true;
		}
	}
	
	// Equip default
	public void MakeEquipDefault()
	{
		//Make this state default
		anim.clip = equipAnimation;
	}
	
	//Play reload animation
	public void PlayReloadAnimation()
	{
		// Gun handler
		GetComponentInParent<GunHandler>().isReloading = true;
		
		// isReloading is set before this crossfade so other code treats the gun as busy
		// immediately.
		anim.CrossFade(reloadAnimation.name, 0.5f);
		
		StartCoroutine(NotReloading());
	}
	
	IEnumerator NotReloading()
	{
		// Clears the reload flag after one reload clip length; calling again while reloading
		// starts a second timer.
		yield return new WaitForSeconds(reloadAnimation.length); 
		GetComponentInParent<GunHandler>().isReloading = false;
	}
}
