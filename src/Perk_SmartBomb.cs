/*
 * Spawns a blast effect on each enemy inside a fixed box around the camera whenever any perk level
 * is added. Every level shows the same text and calls DoSmartBomb. DoSmartBomb collects objects
 * tagged Enemy and starts a frag coroutine for each one in range. On the weapon selection screen
 * it does nothing.
 */
using UnityEngine;
using System.Collections;

public class Perk_SmartBomb : Perk_Base 
{
	public GameObject smartBomb;

	public GameObject[] frags;

	private GameObject[] enemies;

	public override void AddPerk_Level_1()
	{
		base.AddPerk_Level_1();
		
		StartCoroutine (GameObject.Find ("Ship").GetComponent<PlayerShip> ().PerkActivatedText ("Sonic Blast"));
		
		DoSmartBomb ();
	}
	
	public override void AddPerk_Level_2()
	{
		base.AddPerk_Level_2();
		
		StartCoroutine (GameObject.Find ("Ship").GetComponent<PlayerShip> ().PerkActivatedText ("Sonic Blast"));
		
		DoSmartBomb ();
	}
	
	public override void AddPerk_Level_3()
	{
		base.AddPerk_Level_3();
		
		StartCoroutine (GameObject.Find ("Ship").GetComponent<PlayerShip> ().PerkActivatedText ("Sonic Blast"));
		
		DoSmartBomb ();
	}

	private void DoSmartBomb()
	{
		if (!onWeapSelectionScreen)
		{
			GetComponent<AudioSource>().Play();
			
			// The box reaches 128 units either side of the camera group horizontally and 96
			// vertically, a 256 by 192 area. The strict comparisons below leave out enemies
			// exactly on its edge.
			float xMin = GameObject.Find ("CameraMoveGroup").transform.position.x - 128;
			float xMax = GameObject.Find ("CameraMoveGroup").transform.position.x + 128;

			float yMax = GameObject.Find ("CameraMoveGroup").transform.position.y + 96;
			float yMin = GameObject.Find ("CameraMoveGroup").transform.position.y - 96;

			enemies = GameObject.FindGameObjectsWithTag("Enemy");

			foreach (GameObject enemy in enemies)
			{
				if (enemy.transform.position.x < xMax && enemy.transform.position.x > xMin)
				{
					if (enemy.transform.position.y < yMax && enemy.transform.position.y > yMin)
					{
						StartCoroutine(SmartBombFrags(enemy.transform.position));
					}
				}
			}
		}
	}

	private IEnumerator SmartBombFrags(Vector3 enemyPos)
	{
		// Frags spawn 0.05 seconds after the bomb, all at the enemy position recorded when the
		// blast fired, and they use the bomb prefab's rotation.
		Instantiate(smartBomb, enemyPos, smartBomb.transform.rotation);
		
		yield return new WaitForSeconds(0.05f);
		
		for (int i = 0; i < frags.Length; i ++)
		{
			Instantiate(frags[i], enemyPos, smartBomb.transform.rotation);
		}
		
		yield return null;
	}
}
