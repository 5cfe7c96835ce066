/*
 * Runs the standalone leaderboard screen. It requests the online scores, opens the scene
 * transition, waits for the fire button, closes the transition and spawns scene 0. getScrollEntrys
 * fills the text slots from HSController's flat score array of alternating names and scores.
 */
using UnityEngine;
using System.Collections;

public class Leaderboard_Standalone : MonoBehaviour {

	public bool firePressed;

	// Use this for initialization
	void Start () {
		GameObject.Find("HSController").GetComponent<HSController>().startGetScores();
		StartCoroutine(DoSequence());
	}

	IEnumerator DoSequence() {
		GameObject.Find("Transitioner").GetComponent<Transition>().OpenTransition();
		while(GameObject.Find("Transitioner").GetComponent<Transition>().transitioning)
			yield return null;

		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().OpenFireButtonCase();
		firePressed = false;
		// Waits here until FireButtonPressed sets the flag.
		while(!firePressed)
			yield return null;
		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();

		GameObject.Find("Transitioner").GetComponent<Transition>().CloseTransition();
		while(GameObject.Find("Transitioner").GetComponent<Transition>().transitioning)
			yield return null;

		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().SpawnNewScene(0);
	}

	public void FireButtonPressed() {
		if(!firePressed)
			firePressed = true;
	}

	/// <summary>
	/// Reads serverScores as name, score, name, score. It finds the player's 1-based rank, then
	/// writes up to 11 entries into slots named by index.
	/// </summary>
	public void getScrollEntrys() {

		string[] serverScores = HSController.Instance.onlineHighscore;
		int length = serverScores.Length;
		int lbNum = 1;
		int playerScore = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerScore;
		string playerName = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName;
		
		//find the player's score in the server data
		for(int i =0; i < length - 1; i++) {
			if(serverScores[i] == playerName && int.Parse(serverScores[i+1]) == playerScore)
				break;
			i++;
			lbNum++;
		}

		//outside the top 100 the player takes the last entry
		if(lbNum > 100) {
			// Past rank 100, the player's name and score overwrite the entry at length - 3 and
			// length - 2, and the rank shown is 100.
			serverScores[length - 3] = playerName;
			serverScores[length -2] = playerScore.ToString();
			lbNum = 100;
		}


		//if the database is really short then just print what is there
		if(length < 22){
			// With fewer than 22 elements, entries go into slots 1 to 10 from the top, and the
			// player's row is red.
			int index = 1;
			
			for(int i = 0; i < (length - 1); i++) {
				
				GameObject rank = GameObject.Find("HiScore_Rank_Slot_"+index);
				rank.GetComponent<UnityEngine.UI.Text>().text = index+".";
				string name = "";
				name = name+serverScores[i]+" ";
				GameObject nameObj = GameObject.Find("HiScore_Name_Slot_"+index);
				nameObj.GetComponent<UnityEngine.UI.Text>().text = name;
				GameObject scoreObj = GameObject.Find("HiScore_Score_Slot_"+index);
				scoreObj.GetComponent<UnityEngine.UI.Text>().text = serverScores[i+1];
				if(index == lbNum) {
					rank.GetComponent<UnityEngine.UI.Text>().color = Color.red;
					nameObj.GetComponent<UnityEngine.UI.Text>().color = Color.red;
					scoreObj.GetComponent<UnityEngine.UI.Text>().color = Color.red;
				}
				i++;
				index ++;
				
				if(index == 11)
					break;
			}
	
		}	
		else{

			// Puts the player in the sixth of 11 rows. For example, lbNum 20 gives a start at
			// element 28, which is rank 15, so the player appears at index 5.
			int bottomOfLeaderBoard = (lbNum -6) * 2;
			int rankNum = lbNum - 5;
						
			if(lbNum <= 5) {
				bottomOfLeaderBoard = 0;
				rankNum = 1;
			}
			else if((lbNum * 2) > (length - 10)) {
				bottomOfLeaderBoard = length - 23;
				rankNum = (bottomOfLeaderBoard / 2) + 1;
			}


			int index = 0;
			for(int i = bottomOfLeaderBoard; i < (bottomOfLeaderBoard + 22); i++) {
				
				GameObject rank = GameObject.Find("HiScore_Rank_Slot_"+index);
				rank.GetComponent<UnityEngine.UI.Text>().text = (index+rankNum)+".";
				string name = "";
				name = name+serverScores[i]+" ";
				GameObject nameObj = GameObject.Find("HiScore_Name_Slot_"+index);
				nameObj.GetComponent<UnityEngine.UI.Text>().text = name;
				GameObject scoreObj = GameObject.Find("HiScore_Score_Slot_"+index);
				scoreObj.GetComponent<UnityEngine.UI.Text>().text = serverScores[i+1];
					
				// Ranks 1 to 24 are cyan, 25 to 49 magenta and 50 or more blue. The player's own
				// row is then set to white.
				if(index + rankNum < 25) {
					rank.GetComponent<UnityEngine.UI.Text>().color = Color.cyan;
					nameObj.GetComponent<UnityEngine.UI.Text>().color = Color.cyan;
					scoreObj.GetComponent<UnityEngine.UI.Text>().color = Color.cyan;
				}
				if(index + rankNum >= 25 && index + rankNum < 50)  {
					rank.GetComponent<UnityEngine.UI.Text>().color = Color.magenta;
					nameObj.GetComponent<UnityEngine.UI.Text>().color = Color.magenta;
					scoreObj.GetComponent<UnityEngine.UI.Text>().color = Color.magenta;
				}
				if(index + rankNum >= 50)  {
					rank.GetComponent<UnityEngine.UI.Text>().color = Color.blue;
					nameObj.GetComponent<UnityEngine.UI.Text>().color = Color.blue;
					scoreObj.GetComponent<UnityEngine.UI.Text>().color = Color.blue;
				}
				if((index + rankNum) == lbNum) {
					rank.GetComponent<UnityEngine.UI.Text>().color = Color.white;
					nameObj.GetComponent<UnityEngine.UI.Text>().color = Color.white;
					scoreObj.GetComponent<UnityEngine.UI.Text>().color = Color.white;
				}
					
				i++;
				index ++;

				if(index == 11) 
					break;

			}
		}

	}
	
}
