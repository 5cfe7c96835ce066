/*
 * With the Plus upgrade, the secondary action spawns a fire blast and three secondary missiles at
 * the missile's position and removes it without an explosion; without the upgrade the missile
 * keeps flying.
 */
using UnityEngine;

public class P_Missile_Blue : P_Missile_Base 
{
	
	public GameObject secMiss_UL;
	public GameObject secMiss_DL;
	public GameObject secMiss_L;

	public override void DoSecondaryAction ()
	{
		base.DoSecondaryAction ();

		if( GameObject.Find("Ship").GetComponent<PlayerShip>().gotMissile_Plus )
		{
			Instantiate( fireBlast,  transform.position, fireBlast.transform.rotation ); //blue
			Instantiate( secMiss_UL,  transform.position, secMiss_UL.transform.rotation );
			Instantiate( secMiss_DL,  transform.position, secMiss_DL.transform.rotation ); //blue
			Instantiate( secMiss_L,  transform.position, secMiss_L.transform.rotation ); //blue
			
			DiscreteDestroy();
		}

	}



}
