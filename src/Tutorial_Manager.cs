/*
 * Coordinates tutorial boxes. Triggering a box runs an optional named coroutine, logs the box,
 * freezes the ship and nearly stops game time; CloseTutBox undoes this and quits the logged box.
 * The Do_ coroutines are the named actions a box can request, and DoSimExit ends the session by
 * closing the scene and saving rewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_Manager:MonoBehaviour{
	public bool tutBoxOnScreen, allowTutBoxClosing;
	public GameObject[] tutBox_Log;
	public int tutBox_Log_Index;
	
	public void Start(){
		tutBox_Log=new GameObject[5];
		// Opens the transition panels as the tutorial scene starts.
		GameObject.Find("Transitioner").GetComponent<Transition>().OpenTransition();
		}
		
	public void TutorialBoxTriggered(GameObject tutBox){
		if(tutBox.GetComponent<Tutorial_TutBox>().trigger_Manager_Coroutine!=string.Empty){
			// The name must match a coroutine on this component, because the string form looks up
			// methods on this behaviour.
			StartCoroutine(tutBox.GetComponent<Tutorial_TutBox>().trigger_Manager_Coroutine);
			}
		// The index is raised before storing, so the log calls never fill slot 0 and the five-slot
		// array holds four entries.
		tutBox_Log_Index++;
		tutBox_Log[tutBox_Log_Index]=tutBox;
		tutBoxOnScreen=true;
		allowTutBoxClosing=true;
		GameObject.Find("Ship").GetComponent<PlayerShip>().freezeShip=true;
		// A tiny scale instead of zero nearly pauses scaled time.
		Time.timeScale=0.00001f;
		}
		
	public void CloseTutBox(){
		GameObject.Find("Ship").GetComponent<PlayerShip>().freezeShip=false;
		Time.timeScale=1;
		tutBox_Log[tutBox_Log_Index].GetComponent<Tutorial_TutBox>().QuitBox();
		tutBox_Log_Index--;
		// Popping below zero is clamped, so the index never goes negative.
		if(tutBox_Log_Index<0){
			tutBox_Log_Index=0;
			}
		tutBoxOnScreen=false;
		allowTutBoxClosing=false;
		}
		
	public void AddTutBoxToLog(GameObject tutBox){
		tutBox_Log_Index++;
		tutBox_Log[tutBox_Log_Index]=tutBox;
		}
		
	IEnumerator Do_RevealPowerBar(){
		GameObject.Find("Ship").GetComponent<PlayerShip>().tokensCollected=0;
		GameObject pb=GameObject.Find("PowerBar");
		Vector3 pos=pb.transform.position;
		pos.y=0;
		pb.transform.position=pos;
		yield return null;
		}

	IEnumerator Do_AllowTokenCollection(){
        GameObject.Find("Ship").GetComponent<PlayerShip_Tutorial>().RestoreTokenBoostMultiplier();
		yield return null;
		}

	IEnumerator Do_AccessPowerBar(){
        GameObject.Find("Ship").GetComponent<PlayerShip_Tutorial>().MakePowerBarAccessible();
		yield return null;
		}

	IEnumerator Do_RemovePowerBarOptions(){
        GameObject.Find("Ship").GetComponent<PlayerShip_Tutorial>().RemovePowerBarOptions();
		yield return null;
		}

	IEnumerator Do_MakeBankAccessible(){
	    GameObject.Find("Ship").GetComponent<PlayerShip_Tutorial>().MakeBankAccessible();
		yield return null;
		}
		
	IEnumerator DoTriggerEnemies(){
		GameObject[] enemies=GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject en in enemies)
			{
			// Every object tagged Enemy must carry an Enemy_Base.
			en.GetComponent<Enemy_Base>().TriggerEnemy();
			}
		yield return null;
		}

    IEnumerator DoSimExit()
    {
        // This wait and the one below use scaled time.
        yield return new WaitForSeconds(4);
        GameObject.Find("Transitioner").GetComponent<Transition>().CloseTransition();
        GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();
        GameObject.Find("Lollipop").GetComponent<Lollipop_Controls>().DraggerOff();
        GameObject.Find("LevelBuilder").GetComponent<Level_Builder>().FadeMusicDown();
        yield return new WaitForSeconds(2);
        GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().RestartMusic();
        GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().zogs+=GameObject.Find("Ship").GetComponent<PlayerShip>().tokensBanked;
        // Only a NotStarted tutorial becomes JustCompleted; any later state stays as it is.
        if (GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().tutorialStatus == ConquestProgress.TutState.NotStarted)
        {
            GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().tutorialStatus = ConquestProgress.TutState.JustCompleted;
        }
        // Medal 0 is added only once.
        if (!GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().medalsEarned[0])
        {
            GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().AddNewMedal(0);
        }
        // Loads scene 0 last, after the banked tokens are added to zogs.
        GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().SpawnNewScene(0);
        yield return null;
    }
}
