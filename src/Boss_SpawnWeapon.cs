/*
 * Mounts a randomly indexed weapon prefab at the child Weap_Pos under Boss_Guns. Once that weapon
 * is destroyed, it triggers the parent soft spot, starts its half-second unlock, explodes and
 * removes itself.
 */
using UnityEngine;
using System.Collections;

public class Boss_SpawnWeapon : MonoBehaviour {
	
	public GameObject[] weapon_Range;
	public GameObject explosion;
	
	void Start()
	{
		StartCoroutine(DoWeapon());
	}
	
	IEnumerator DoWeapon()
	{
		int rand = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0,weapon_Range.Length, null);
		GameObject weapon = (GameObject)Instantiate(weapon_Range[rand],transform.FindChild("Weap_Pos").transform.position,weapon_Range[rand].transform.localRotation);
		weapon.transform.SetParent(GameObject.Find("Boss_Guns").transform);
		// A destroyed Unity object compares as false, so this loop yields every frame until the
		// weapon is gone.
		while(weapon)
		{
			yield return null;
		}
		//activate collider
		transform.GetComponentInParent<Boss_SoftSpot>().TriggerEnemy();
		transform.GetComponentInParent<Boss_SoftSpot>().MakeDestructible();
		
		Instantiate(explosion, gameObject.transform.position, explosion.transform.rotation);
		Destroy(this.gameObject);
	}
}
