using UnityEngine;
using System.Collections;

/// <summary>
/// Special pistol controller
/// </summary>
public class PistolController : MonoBehaviour {
	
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

	// Basic launcher
	public GameObject launcher;

	// Shoot empty gun sounds
	public AudioClip fireEmptyClip;

	void Start () {
		// Animation component
		anim = gameObject.GetComponent<Animation>();
		
		// Weapon launcher
		launcher.GetComponent<WeaponLauncher>().controller = gameObject;
		
		// Make shoot animation default state
		StartCoroutine(MakeShootDefault());
	}

	void Update () {
	}
	
	// Shoot
	public void Shoot () {
		// With an empty clip no animation plays and only the click sound is heard.
		if (launcher.GetComponent<WeaponLauncher>().Ammo > 0) {
			// Animation component
			anim.Play();
			
			// Launcher
			launcher.GetComponent<WeaponLauncher>().Shoot();
		} else {
			launcher.GetComponent<AudioSource>().PlayOneShot(fireEmptyClip);
		}
	}
	
	// Reload
	public void Reload () {
		// A full clip never starts a reload.
		if (launcher.GetComponent<WeaponLauncher>().Ammo < launcher.GetComponent<WeaponLauncher>().AmmoMax) {
			// Weapon launcher
			launcher.GetComponent<WeaponLauncher>().Reloading = true;
		}
	}
	
	public IEnumerator MakeShootDefault () {
		// The delay lets the equip clip set by MakeEquipDefault play first before shoot becomes
		// the clip that anim.Play uses.
		yield return new WaitForSeconds(0.2f);
		
		// Make default state
		anim.clip = shootAnimation;
	}
	
	// Equip default
	public void MakeEquipDefault () {
		// Make this state default
		anim.clip = equipAnimation;
	}
	
	// Play reload animation
	public void PlayReloadAnimation () {
		// Gun handler
		GetComponentInParent<GunHandler>().isReloading = true;
		
		// Sets isReloading before the crossfade so other code sees the reload at once.
		anim.CrossFade(reloadAnimation.name, 0.5f);
		
		StartCoroutine(NotReloading());
	}
	
	IEnumerator NotReloading () {
		// The flag stays set for exactly the clip length, not counting the 0.5 second crossfade.
		yield return new WaitForSeconds(reloadAnimation.length); 
		GetComponentInParent<GunHandler>().isReloading = false;
	}
}
