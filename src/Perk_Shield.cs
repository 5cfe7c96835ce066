/*
 * Tracks a stacking shield level on the player ship and animates the shield sprites to match it.
 * Setup starts two endless coroutines. One cycles animCounter through four frames. The other picks
 * each child sprite from levels by shield level and frame, and flashes the sprites whenever the
 * level changes. Each AddPerk_Level call adds one level and marks the ship shielded, and ShipHit
 * removes one and clears that flag at zero.
 */
using UnityEngine;
using System.Collections;

public class Perk_Shield : Perk_Base 
{
	/// <summary>
	/// Laid out as rows of four animation frames per shield level, starting from level 0.
	/// </summary>
	public Sprite[] levels;

	private int shieldLevel = 0;

	private bool flashing;

	private int animCounter;

	public AudioClip shieldUp;
	public AudioClip shieldDown;

	public override void Setup()
	{
		base.Setup ();

		name = "Perk";

		StartCoroutine (DisplayShieldLevels ());
		
		StartCoroutine (DoAnimCounter ());
	}

	private IEnumerator DoAnimCounter ()
	{
		while (true)
		{
			// Counts 0, 1, 2, 3 and then wraps, advancing every 0.2 seconds.
			animCounter ++;

			if (animCounter == 4)
			{
				animCounter = 0;
			}

			yield return new WaitForSeconds(0.2f);
		}
	}

	private IEnumerator DisplayShieldLevels()
	{
		int oldLevel = shieldLevel;

		SpriteRenderer[] sections = GetComponentsInChildren<SpriteRenderer>();

		while (true)
		{
			// Compares against the level seen on the previous pass, 0.1 seconds earlier, so any
			// add or hit triggers a flash. The flashing flag keeps a second flash from overlapping
			// one already running.
			if (shieldLevel != oldLevel && !flashing)
			{
				StartCoroutine(FlashShield());
			}
			
			foreach (SpriteRenderer sr in sections)
			{
				// At shield level 2 and frame 3 this reads levels[11], so the array must cover
				// every level the shield can reach.
				sr.sprite = levels[(shieldLevel * 4) + animCounter];
			}

			oldLevel = shieldLevel;

			yield return new WaitForSeconds(0.1f);
		}
	}

	private IEnumerator FlashShield()
	{
		flashing = true;
		
		SpriteRenderer[] sections = GetComponentsInChildren<SpriteRenderer>();
		
		// Five off/on blinks of 0.1 seconds each, half a second in total.
		for (int i = 0; i < 5; i ++)
		{
			foreach (SpriteRenderer sr in sections)
			{
				sr.enabled = false;
			}
			
			yield return new WaitForSeconds(0.05f);
			
			foreach (SpriteRenderer sr in sections)
			{
				sr.enabled = true;
			}
			
			yield return new WaitForSeconds(0.05f);
		}
		
		flashing = false;
		
		yield return null;
	}

	public override void AddPerk_Level_1()
	{
		base.AddPerk_Level_1();
		
		shieldLevel ++;
		
		if (!onWeapSelectionScreen)
			GetComponent<AudioSource>().PlayOneShot(shieldUp);
		
		StartCoroutine (GameObject.Find ("Ship").GetComponent<PlayerShip> ().PerkActivatedText ("Shield x " + shieldLevel));
		
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().shielded = true;
	}

	public override void AddPerk_Level_2()
	{
		base.AddPerk_Level_2();
		
		shieldLevel ++;

		if (!onWeapSelectionScreen)
			GetComponent<AudioSource>().PlayOneShot(shieldUp);
		
		StartCoroutine (GameObject.Find ("Ship").GetComponent<PlayerShip> ().PerkActivatedText ("Shield x " + shieldLevel));
		
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().shielded = true;
	}

	public override void AddPerk_Level_3()
	{
		base.AddPerk_Level_3();
		
		shieldLevel ++;
		
		if (!onWeapSelectionScreen)
			GetComponent<AudioSource>().PlayOneShot(shieldUp);
		
		StartCoroutine (GameObject.Find ("Ship").GetComponent<PlayerShip> ().PerkActivatedText ("Shield x " + shieldLevel));
		
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().shielded = true;
	}

	public void ShipHit()
	{
		// The clamp below keeps extra hits taken with no shield from leaving a negative level,
		// which would make the sprite index go below zero.
		shieldLevel --;
		
		GetComponent<AudioSource>().PlayOneShot(shieldDown);
		
		if (shieldLevel <= 0)
		{
			shieldLevel = 0;
			GameObject.Find ("Ship").GetComponent<PlayerShip> ().shielded = false;
		}
	}

	public override void DisableElements()
	{
		SpriteRenderer[] sections = GetComponentsInChildren<SpriteRenderer>();

		foreach (SpriteRenderer sr in sections)
		{
			sr.enabled = false;
		}
	}

	public override void EnableElements()
	{
		SpriteRenderer[] sections = GetComponentsInChildren<SpriteRenderer>();
		
		foreach (SpriteRenderer sr in sections)
		{
			sr.enabled = true;
		}
	}
}
