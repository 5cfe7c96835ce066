/*
 * On Awake, reads the phase from the persistent progress object; only while in game does it show
 * this object's sprite, and it adds a WaterMask when planetToPlay is 2.
 */
using UnityEngine;

public class BB_Proto_Base : MonoBehaviour 
{


	// Use this for initialization
	void Awake () 
	{


		// GameObject.Find returns null when no active object has this name, so the progress object
		// must already exist when this Awake runs.
		GameObject progressProto = GameObject.Find("PROGRESS_PERMANENT");
		if(progressProto.GetComponent<ConquestProgress>().game_Phase == ConquestProgress.GPhase.InGame)
		{
			if(GetComponent<SpriteRenderer>())
			{
				GetComponent <SpriteRenderer>().enabled = true;
			}

			if(progressProto.GetComponent<ConquestProgress>().planetToPlay == 2)
			{
				gameObject.AddComponent <WaterMask> ();
			}

		}
	}
	

}
