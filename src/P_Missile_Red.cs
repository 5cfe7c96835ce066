/*
 * Dies on any reported hit; with the Plus upgrade, a hit on anything other than landscape first
 * spawns the two bit objects at the impact point.
 */
using UnityEngine;

public class P_Missile_Red : P_Missile_Base 
{

	public GameObject bit_A;
	public GameObject bit_B;

	public override void EnemyHit(GameObject bullet)
	{
		if( bullet.layer == LayerMask.NameToLayer("Landscape") )
		{
			DeathSequence();
		}
		else
		{
			if( GameObject.Find("Ship").GetComponent<PlayerShip>().gotMissile_Plus )
			{
				Instantiate( bit_A, transform.position, bit_A.transform.rotation );
				Instantiate( bit_B, transform.position, bit_B.transform.rotation );
			}
			DeathSequence();
		}
	}


}
