/*
 * With the Plus upgrade, the secondary action spawns a fire blast and three secondary missiles at
 * the missile's position and removes it without an explosion; without the upgrade the missile
 * keeps flying.
 */
using UnityEngine;

public class P_Missile_White : P_Missile_Base 
{

	public GameObject secMiss_A;
	public GameObject secMiss_B;
	public GameObject secMiss_C;


	public override void DoSecondaryAction ()
	{
		base.DoSecondaryAction ();

		if( GameObject.Find("Ship").GetComponent<PlayerShip>().gotMissile_Plus )
		{
			Instantiate( fireBlast,  transform.position, fireBlast.transform.rotation );
			Instantiate( secMiss_A,  transform.position, secMiss_A.transform.rotation );
			Instantiate( secMiss_B,  transform.position, secMiss_B.transform.rotation );
			Instantiate( secMiss_C,  transform.position, secMiss_C.transform.rotation );

			DiscreteDestroy();
		}

	}

}
