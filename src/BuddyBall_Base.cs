/*
 * Shared base for the orb managers. Start applies startLevel through overridable add hooks and
 * then shows or hides the orbs. DoFireCount restores allowFire after fireLimiter seconds.
 */
using UnityEngine;
using System.Collections;

public class BuddyBall_Base : MonoBehaviour {

	public float fireLimiter;
	public int startLevel;
	public bool invisibleStart;
	public bool allowFire = true, BB_enabled = true;

	// Use this for initialization
	public virtual void Start () {
		InitialAdds();
	}
	
	public virtual void InitialAdds() {
		// Levels 1 to 3 each call one hook; any other value adds nothing, but visibility is still
		// applied.
		switch(startLevel) {
			case 1:
				AddBuddyBall_1();
			break;
			case 2:
				AddBuddyBall_2();
			break;
			case 3:
				AddBuddyBall_Plus();
			break;
			default:
			
			break;
		}
		
		if(invisibleStart) {
			DisableElements();
		}
		else {
			EnableElements();
		}
	}
	
	public virtual void AddBuddyBall_1() {
	}
	
	public virtual void AddBuddyBall_2() {
	}
	
	public virtual void AddBuddyBall_Plus() {
	}
	
	public virtual void Fire() {
	}
	
	public IEnumerator DoFireCount() {
		yield return new WaitForSeconds(fireLimiter);
		allowFire = true;
		
		yield return null;
	}
	
	public virtual void DisableElements() {
		BB_enabled = false;
	}
	
	public virtual void EnableElements() {
		BB_enabled = true;
	}
}
