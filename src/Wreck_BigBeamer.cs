/*
 * When triggered, fires beamSpawner once, but only if it lies strictly inside a 256 by 192 box
 * centred on camMover.
 */
using UnityEngine;
using System.Collections;

public class Wreck_BigBeamer : BasicEnemy {

	public GameObject beamSpawner;

	public virtual IEnumerator M_Trigger_1()//BigBeamer
	{
		if(beamSpawner != null)
		{
			// Half-width 128 and half-height 96 around the camera position; points on the edge do
			// not fire.
			float scBorder_L = camMover.transform.position.x - 128;
			float scBorder_R = camMover.transform.position.x + 128;
			float scBorder_T = camMover.transform.position.y + 96;
			float scBorder_B = camMover.transform.position.y - 96;
			
			Vector3 pos = beamSpawner.transform.position;
			if(pos.x < scBorder_R && pos.x > scBorder_L && pos.y < scBorder_T && pos.y > scBorder_B)
			{
				beamSpawner.GetComponent<BasicEnemy>().SingleFire();
			}
		}
		yield return null;
	}
}
