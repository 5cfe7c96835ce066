/*
 * Scales a player bullet's damage by the damage perk's current multiplier when the bullet spawns,
 * and attaches a particle trail whose size grows with that multiplier.
 */
using UnityEngine;

public class PlayerBulletDamage : MonoBehaviour 
{
	public int damageValue = 1;

	public bool canBeMultiplied = true;

	// Use this for initialization
	void Start () 
	{
		GameObject dmgPerk = GameObject.FindGameObjectWithTag("DamagePerk");
		
		if (dmgPerk != null && (bool)dmgPerk.GetComponent<Perk_Damage>() && canBeMultiplied)
		{
			int multiplierVal = dmgPerk.GetComponent<Perk_Damage>().retrieveDamageMultiplier;

			// A multiplier of 3 turns a damage of 1 into 3 and calls SpawnTrail with 2. Values of
			// 0 or 1 leave the bullet unchanged and add no trail.
			if (multiplierVal > 1)
			{
				damageValue *= multiplierVal;
				
				GameObject particles = dmgPerk.GetComponent<Perk_Damage>().trailObject;
				
				GameObject currentParticles = Instantiate(particles, transform.position, particles.transform.localRotation) as GameObject;
				currentParticles.GetComponent<ObjectTrail>().leadObject = gameObject;
				
				
				currentParticles.GetComponent<ObjectTrail>().SpawnTrail (multiplierVal - 1);			
			}
		}
	}
}
