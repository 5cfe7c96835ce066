/*
 * Fires one circle beam from the docked probe, mirrored by scale at the rear dock.
 */
using UnityEngine;

public class Probe_Yellow : Probe_Base {

	public GameObject circleBeamProto;

	public override void FireWeapon_Docked () {
		int fD = GameObject.Find ("Ship").GetComponent<PlayerShip> ().forceDocked;
		
		if (fD == 1) {
			
			Instantiate (circleBeamProto, transform.position, circleBeamProto.transform.rotation);
			
		} else {
			GameObject bullet;
			bullet = Instantiate (circleBeamProto, transform.position, circleBeamProto.transform.rotation)as GameObject;
			// The x scale is set to -1 outright rather than negated.
			Vector3 s = bullet.transform.localScale;
			s.x = -1f;
			bullet.transform.localScale = s;
		}
	}
}
