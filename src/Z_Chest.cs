/*
 * On death, spawns a powerUp at each of the four marker objects, then an explosion at the chest,
 * and destroys the chest.
 */
using UnityEngine;

public class Z_Chest : BasicEnemy 
{
	public GameObject zPos_1;
	public GameObject zPos_2;
	public GameObject zPos_3;
	public GameObject zPos_4;
	
	/// <summary>
	/// Replaces the inherited DeathSequence without calling the base version.
	/// </summary>
	public override void DeathSequence()
	{
		Instantiate(powerUp, zPos_1.transform.position, powerUp.transform.rotation);
		Instantiate(powerUp, zPos_2.transform.position, powerUp.transform.rotation);
		Instantiate(powerUp, zPos_3.transform.position, powerUp.transform.rotation);
		Instantiate(powerUp, zPos_4.transform.position, powerUp.transform.rotation);
		
		
		//Do weird chest explosion before destroying
		Instantiate(explosion, gameObject.transform.position, explosion.transform.rotation);
		Destroy(gameObject);
	}
}
