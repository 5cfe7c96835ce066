using UnityEngine;
using System.Collections.Generic;//added for a list

/// <summary>
/// Arc bullet that jumps to a random enemy in range, not the nearest one, despite the method name.
/// </summary>
public class Wreck_ElectricArc : PlayerBullet_ElectricArc 
{
	public List <GameObject> ens; 
	public override GameObject FindClosestEnemy()
	{
		// The list is reused between calls, so it is emptied first.
		ens.Clear();
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");


		float curDistance;
		float closestDistance = +Mathf.Infinity;
		
		foreach(GameObject en in enemies)
		{
			if(en.GetComponent<Enemy_Base>() && en.GetComponent<Enemy_Base>().isElectricArcTarget)
			{
				curDistance = Vector3.Distance(transform.position, en.transform.position);
				// A distance of exactly zero is skipped, so an enemy at the bullet's own position
				// is never picked.
				if(curDistance > 0 && curDistance < range)
				{
					ens.Add(en);
				}
			}
		}
		if(ens.Count > 0)
		{	int rand = Random.Range(0, ens.Count);
			return ens[rand];
		}
		return null; //if there weren't any enemies on screen, have the Bullet do its timeout.
	}
}
