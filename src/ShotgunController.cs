using UnityEngine;
using System.Collections;

/// <summary>
/// Special shotgun controller
/// </summary>
public class ShotgunController : MonoBehaviour {
	
	// Animation component
	private Animation anim;

	// Animation
	[Header("Animations")]
	public AnimationClip shootAnimation;
	public AnimationClip reloadStartAnimation;
	public AnimationClip reloadLoopAnimation;
	public AnimationClip reloadEndAnimation;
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
		// Only fires and animates while the launcher has ammo; otherwise the empty click plays.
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
		if (launcher.GetComponent<WeaponLauncher>().Ammo < launcher.GetComponent<WeaponLauncher>().AmmoMax) {
			// Weapon launcher
			launcher.GetComponent<WeaponLauncher>().Reloading = true;
		}
	}
	
	public IEnumerator MakeShootDefault () {
		// After 0.2 seconds shoot becomes the default clip for anim.Play.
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
		
		// Play
		anim.CrossFade(reloadStartAnimation.name, 0.5f);
		// Three loop clips are queued, so the start, three loops and the end play in sequence.
		anim.PlayQueued(reloadLoopAnimation.name);
		anim.PlayQueued(reloadLoopAnimation.name);
		anim.PlayQueued(reloadLoopAnimation.name);
		anim.PlayQueued(reloadEndAnimation.name);
		
		// Wait
		StartCoroutine(NotReloading());
	}
	
	IEnumerator NotReloading () {
		// The flag clears once the start, the three loops and the end have played.
		yield return new WaitForSeconds(reloadStartAnimation.length + reloadLoopAnimation.length * 3 + reloadEndAnimation.length);
		GetComponentInParent<GunHandler>().isReloading = false;
	}
}
