/*
 * Overrides docked firing with an empty body, so it spawns nothing.
 */
using UnityEngine;

public class Probe_Cyan : TheForce {

	public override void FireWeapon_Docked (int dockedDirection) {
	 
	}


}
