/*
 * Adds a pair of vines to the base docked shot, at most once per second.
 */
using UnityEngine;
using System.Collections;

public class Probe_Green_L3 : Probe_Base {
	
	public GameObject vineUpProto;
	public GameObject vineDownProto;
	public bool vineAvailable = true;
	
	public override void FireWeapon_Docked () {
		base.FireWeapon_Docked ();
		
		if (vineAvailable) {
			Instantiate(vineUpProto, transform.position, vineUpProto.transform.rotation);
			Instantiate(vineDownProto, transform.position, vineDownProto.transform.rotation);
			StartCoroutine(VinesInPlay());
		}
	}
	
	IEnumerator VinesInPlay () {	//cooldown period for vines

		// Cleared before the first yield, so a second shot in the same frame spawns no vines.
		vineAvailable = false;
		
		yield return new WaitForSeconds (1.0f);
		
		vineAvailable = true;
		
		yield return null;
	}
}
