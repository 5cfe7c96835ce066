/*
 * Builds a weapon-selection preview of the player ship from the saved levels in ConquestProgress.
 * For each perk, buddy ball and probe slot with a positive level, it creates a copy, stores it in
 * a swap array and hides all but the chosen one. The Change methods then switch which copy is
 * shown; an index at or above the limit (8 for probes and buddy balls, 7 for missiles and perks)
 * selects none. SetUpProbe must run before ActivateForce or RecallForce, because both walk
 * swapForces, and it starts a coroutine that sends and recalls the probes on a timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeapSelect_PlayerShip : PlayerShip
{
	/// <summary>
	/// swapPerks has numPerk entries, while swapBBalls and swapForces have one extra trailing slot,
	/// at index numBBall or numProbe, that holds the default object; slots whose saved level is
	/// zero stay null.
	/// </summary>
	GameObject[] swapPerks;
    GameObject[] swapBBalls;
    GameObject[] swapForces;
    GameObject swapBBalls_Default;
    GameObject swapForces_Default;

	public GameObject marker;

	public int numPerk = 7;
	public int numBBall = 7; 
    public int numProbe = 7;

	public override void SetUpPerks()
	{
		// Unowned slots stay null here, so every later loop checks an entry for null before using
		// it.
		swapPerks = new GameObject[numPerk];

		for(int i= 0;i < numPerk; i++)
		{
			int level = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Perks[i];

			if(level > 0)
			{
				swapPerks[i] = Instantiate(perkProtos[i], GameObject.Find("ShipCentre").transform.position, perkProtos[i].transform.rotation) as GameObject;										// Instantiate the PerkProto

				// Perks are parented to the ship itself, while buddy balls are parented to the
				// ship's parent.
				swapPerks[i].transform.SetParent(transform);
				swapPerks[i].GetComponent<Perk_Base>().startLevel = level;
				swapPerks[i].GetComponent<Perk_Base>().invisibleStart = true;
                swapPerks[i].GetComponent<Perk_Base>().onWeapSelectionScreen = true;
                // Setup runs after startLevel and the three flags are assigned, so it sees these
                // values.
                swapPerks[i].GetComponent<Perk_Base>().Setup();
			}
		}

		// perk is slot 0 even when that slot is null because perk 0 is unowned.
		perk = swapPerks[0];
	}



	public override void SetUpMissiles()
	{
		base.SetUpMissiles();
	}



	public override void SetUpBBalls()
	{
        swapBBalls = new GameObject[numBBall+1];
		
		for(int i= 0;i < numBBall;i++)
		{
			int level = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_BBalls[i];

			if(level > 0)
			{
                swapBBalls[i] = Instantiate(buddyBallProtos[i], GameObject.Find("ShipCentre").transform.position, buddyBallProtos[i].transform.rotation) as GameObject;

                swapBBalls[i].transform.parent = transform.parent;
				swapBBalls[i].GetComponent<BuddyBall_Base>().startLevel = level;

                // Only the buddy ball whose index matches the saved weap_BBall stays visible;
                // every other owned one starts invisible with its elements disabled.
                if (i != GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_BBall)
                {
                    swapBBalls[i].GetComponent<BuddyBall_Base>().invisibleStart = true;
                    swapBBalls[i].GetComponent<BuddyBall_Base>().DisableElements();
                }
            }
		}

        //---------------------------------- DEFAULT ------------------------------

        swapBBalls[numBBall] = Instantiate(buddyBallProto_Default, GameObject.Find("ShipCentre").transform.position, buddyBallProto_Default.transform.rotation) as GameObject;
        swapBBalls[numBBall].transform.parent = transform.parent;
        swapBBalls[numBBall].GetComponent<BuddyBall_Base>().startLevel = 1;

        // Despite its name, this holds the selected slot index, not a level.
        int buddyBallLevel = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_BBall;

        // Default to No Weapon because it isnt owned
        if (buddyBallLevel == numBBall || PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_BBalls[buddyBallLevel] == 0)
        {
            // Index 7 is the default slot when numBBall keeps its value of 7; the default
            // selection and an unowned one both use it.
            buddyBallLevel = 7;
        }

        // Example: weap_BBall 3 with w_BBalls[3] of 2 enables slot 3 and hides the default below;
        // if w_BBalls[3] is 0, the index becomes 7 and the default is enabled and left visible.
        swapBBalls[buddyBallLevel].GetComponent<BuddyBall_Base>().EnableElements();

        // The default copy is hidden only when an owned buddy ball is selected.
        if (buddyBallLevel != 7)
        {
            swapBBalls[numBBall].GetComponent<BuddyBall_Base>().invisibleStart = true;
        }

        //---------------------------------- SET DEFAULT ------------------------------

        buddyBall = swapBBalls[0];
	}


    public override void SetUpProbe()
    {
        swapForces = new GameObject[numProbe + 1];

        for (int i = 0; i < numProbe; i++)
        {
            int probeLevel = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Probes[i];

            // Levels 1 to 3 choose the prototype array; any other level, including 0, leaves the
            // slot null.
            switch (probeLevel)
            {
                default:
                    break;
                case 1:
                    swapForces[i] = Instantiate(probeProtos_L1[i], theForceAttackPos_Forward.transform.position, probeProtos_L1[i].transform.rotation) as GameObject;
                    break;
                case 2:
                    swapForces[i] = Instantiate(probeProtos_L2[i], theForceAttackPos_Forward.transform.position, probeProtos_L2[i].transform.rotation) as GameObject;
                    break;
                case 3:
                    swapForces[i] = Instantiate(probeProtos_L3[i], theForceAttackPos_Forward.transform.position, probeProtos_L3[i].transform.rotation) as GameObject;
                    break;
            }

            // Each created probe follows the ForceAttack_Forward object with a 0.2 second delay
            // and is then hidden and muted until ChangeActiveForce shows it.
            if (swapForces[i] != null)
            {
                swapForces[i].GetComponent<Sattelite_movement_V2>().movementDelay = 0.2f;
                swapForces[i].GetComponent<Sattelite_movement_V2>().startPos = GameObject.Find("ForceAttack_Forward");
                swapForces[i].GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find("ForceAttack_Forward");
                swapForces[i].GetComponent<Sattelite_movement_V2>().TriggerSattelite(theForceAttackPos_Forward);
                swapForces[i].GetComponent<SpriteRenderer>().enabled = false;
                swapForces[i].GetComponent<AudioSource>().volume = 0;
            }
        }

        //---------------------------------- DEFAULT ------------------------------

        swapForces[numProbe] = Instantiate(probeProto_Default, theForceAttackPos_Forward.transform.position, probeProto_Default.transform.rotation) as GameObject;
        swapForces[numProbe].GetComponent<Sattelite_movement_V2>().movementDelay = 0.2f;
        swapForces[numProbe].GetComponent<Sattelite_movement_V2>().startPos = GameObject.Find("ForceAttack_Forward");
        swapForces[numProbe].GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find("ForceAttack_Forward");
        swapForces[numProbe].GetComponent<Sattelite_movement_V2>().TriggerSattelite(theForceAttackPos_Forward);
        swapForces[numProbe].GetComponent<SpriteRenderer>().enabled = false;
        swapForces[numProbe].GetComponent<AudioSource>().volume = 0;

        //---------------------------------- SET DEFAULT ------------------------------

        theForce = swapForces[0];

        // Starting the cycle here ties the repeated launch and recall to probe setup.
        StartCoroutine(DoDockAndRecall());
    }


    /// <summary>
    /// Each loop waits 0.2 s, activates, recalls 4 s later, then waits 8 s, so one cycle lasts 12.2
    /// s and repeats without end.
    /// </summary>
    IEnumerator DoDockAndRecall()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            ActivateForce();
            yield return new WaitForSeconds(4f);
            RecallForce();
            yield return new WaitForSeconds(8f);
        }
    }



    public override void ActivateForce()
    {
        // The base call handles theForce; the loop then sends the same command to every other
        // created probe, hidden ones included, so all previews move together.
        base.ActivateForce();

        for (int i = 0; i < numProbe+1; i++)
        {
            if (swapForces[i] != null && swapForces[i] != theForce)
            {
                swapForces[i].GetComponent<Probe_Base>().SendCommandIssued();
            }
        }
    }



    public override void RecallForce()
    {
        // Mirrors ActivateForce: base recalls theForce, and the loop recalls every other created
        // probe.
        base.RecallForce();

        for (int i = 0; i < numProbe + 1; i++)
        {
            if (swapForces[i] != null && swapForces[i] != theForce)
            {
                swapForces[i].GetComponent<Probe_Base>().RecallForce();
            }
        }
    }



    public override void DockTheForce()
	{
		// Sets the docked flag to 1 without calling the base docking logic.
		forceDocked = 1;
	}
    


    //------------------------------ CHANGE ---------------------

    public void ChangeActiveForce(int active)
    {
        // With numProbe at 7, indexes 0 to 6 are probes and 7 is the default slot; 8 or higher
        // hides every probe and clears gotForce.
        if (active < 8)
        {
            gotForce = true;
            theForce = swapForces[active];

            // An unowned slot leaves theForce null, so the loop below hides every sprite while
            // gotForce is still true.
            if (theForce != null)
            {
                theForce.GetComponent<SpriteRenderer>().enabled = true;
            }

            for (int i = 0; i < numProbe + 1; i++)
            {
                if (swapForces[i] != null && swapForces[i] != theForce)
                {
                    swapForces[i].GetComponent<SpriteRenderer>().enabled = false;
                }
            }
        }
        else
        {
            gotForce = false;

            for (int i = 0; i < numProbe + 1; i++)
            {
                if (swapForces[i] != null)
                {
                    swapForces[i].GetComponent<SpriteRenderer>().enabled = false;
                }
            }
        }
    }


    public void ChangeActiveBBall(int active)
    {
        // Same scheme as ChangeActiveForce, but toggles elements with EnableElements and
        // DisableElements instead of the sprite.
        if (active < 8)
        {
            buddyBall = swapBBalls[active];
            if (buddyBall != null)
            {
                buddyBall.GetComponent<BuddyBall_Base>().EnableElements();
            }

            for (int i = 0; i < numBBall + 1; i++)
            {
                if (swapBBalls[i] != null && swapBBalls[i] != buddyBall)
                {
                    swapBBalls[i].GetComponent<BuddyBall_Base>().DisableElements();
                }
            }
        }
        else
        {
            for (int i = 0; i < numBBall + 1; i++)
            {
                if (swapBBalls[i] != null)
                {
                    swapBBalls[i].GetComponent<BuddyBall_Base>().DisableElements();
                }
            }
        }
    }


    public void ChangeActiveMissile(int active)
    {
        // Values 0 to 6 are cast straight to the Missiles enum; 7 or higher switches to the
        // default missile and leaves MissilesActive unchanged.
        if (active < 7)
        {
            missile_Default = false;
            gotMissile_Upper = true;
            gotMissile_Lower = true;

            MissilesActive = (Missiles)active;
        }
        else
        {
            missile_Default = true;
            gotMissile_Upper = false;
            gotMissile_Lower = false;
        }
    }


	public override void LaunchMissile_Upper()
	{
		Vector3 spawnPos = transform.FindChild("MissileUpperSpawn").transform.position;
		// MissilesActive indexes missileUpper_Proto, so this spawns the last non-default
		// selection.
		missileUpper = Instantiate(missileUpper_Proto[(int)MissilesActive], spawnPos, new Quaternion(0,0,0,0)) as GameObject;
	}


    public void ChangeActivePerk(int active)
    {
        // There is no default perk slot, so 7 or higher disables every perk.
        if (active < 7)
        {
            perk = swapPerks[active];
            if (perk != null)
            {
                perk.GetComponent<Perk_Base>().EnableElements();
            }
            

            for (int i = 0; i < numPerk; i++)
            {
                if (swapPerks[i] != null && swapPerks[i] != perk)
                {
                    swapPerks[i].GetComponent<Perk_Base>().DisableElements();
                }
            }
        }
        else
        {
            for (int i = 0; i < numPerk; i++)
            {
                if (swapPerks[i] != null)
                {
                    swapPerks[i].GetComponent<Perk_Base>().DisableElements();
                }
            }
        }
    }
}
