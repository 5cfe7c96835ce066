/*
 * On each trigger contact outside the Landscape layer, spawns the two bit objects, then hands the
 * contact to BulletTest's handling.
 */
using UnityEngine;

public class P_Missile_Red_Secondary : BulletTest 
{
	public GameObject bit_A;
	public GameObject bit_B;

	public override void OnTriggerEnter2D(Collider2D col)
	{
		if( col.gameObject.layer != LayerMask.NameToLayer("Landscape") )
		{
			Instantiate( bit_A, transform.position, bit_A.transform.rotation );
			Instantiate( bit_B, transform.position, bit_B.transform.rotation );
		}
		base.OnTriggerEnter2D( col );
	}


}
