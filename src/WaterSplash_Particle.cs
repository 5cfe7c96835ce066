/*
 * Mirrors the splash sprite horizontally when the particle is pushed rightwards.
 */
using UnityEngine;

public class WaterSplash_Particle : Pixel_Frag {

	public override void Start(){
	
		base.Start();

		if(xForce > 0){
		
			Vector3 newBulletScale = transform.localScale;
			newBulletScale.x = -1;
			transform.localScale =  newBulletScale;
		
		}


	}


}
