/*
 * Fires two diagonal bouncing beams from the docked probe, forward or backward according to the
 * ship's forceDocked side.
 */
using UnityEngine;

public class Probe_Magenta : Probe_Base {

	public GameObject beamLeader;

	public override void FireWeapon_Docked () {

		Vector3 spawnPos = transform.position;
		// Spawns the beams at z 0.1 instead of the probe's own depth.
		spawnPos.z = 0.1f;

		int fD = GameObject.Find ("Ship").GetComponent<PlayerShip> ().forceDocked;
		
		// The front dock sends beams along (1, 1) and (1, -1), and the rear dock along (-1, 1) and
		// (-1, -1). Each beam is parented to the probe's grandparent, which is the ship's parent
		// while the probe is docked, so the beams do not follow the ship.
		if (fD == 1) {
			
			
			GameObject bullet;
			
			bullet = Instantiate (beamLeader, spawnPos, beamLeader.transform.rotation)as GameObject;
			bullet.GetComponent<BounceBeam> ().movementDirection = new Vector2 (1.0f, 1.0f);
			bullet.transform.parent = transform.parent.transform.parent;
			
			bullet = Instantiate (beamLeader, spawnPos, beamLeader.transform.rotation)as GameObject;
			bullet.GetComponent<BounceBeam> ().movementDirection = new Vector2 (1.0f, -1.0f);
			bullet.transform.parent = transform.parent.transform.parent;
			
		} else {
			GameObject bullet;
			
			bullet = Instantiate (beamLeader, spawnPos, beamLeader.transform.rotation)as GameObject;
			bullet.GetComponent<BounceBeam> ().movementDirection = new Vector2 (-1.0f, 1.0f);
			bullet.transform.parent = transform.parent.transform.parent;
			
			bullet = Instantiate (beamLeader, spawnPos, beamLeader.transform.rotation)as GameObject;
			bullet.GetComponent<BounceBeam> ().movementDirection = new Vector2 (-1.0f, -1.0f);
			bullet.transform.parent = transform.parent.transform.parent;
		}
		
	}

}
