/*
 * Reads one integer per line from a text asset into a table, then hands out entries by stepping
 * through it with a fixed stride from a saved seed, wrapping at the end and skipping values
 * outside [min, max) or already in checkAgainst.
 */
using UnityEngine;

public class RandNumReturner : MonoBehaviour {
	public TextAsset randomNumberList;
	public int[] randNumTable;
	public int startSeed;
	private int randCounter;
	private int counterStep;
	
//-------------------------------------------------------------

	void  Awake (){
		string[] stringData = randomNumberList.text.Split("\n"[0]);
		randNumTable = new int[stringData.Length];
		for (int i=0; i<stringData.Length; i++){
			randNumTable[i] = int.Parse(stringData[i]);
	
		}
 
 		startSeed = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().randSeed;
		randCounter = startSeed;
		// The stride is the seed's own entry plus one, so a seed of 3 holding 6 reads indices 3,
		// 10, 17 and onward.
		counterStep = randNumTable[startSeed]+1;
	}
	
	void  Update (){
	
	}
	
	public int GetValidUnusedRandomNumber (int min, int max, int[] checkAgainst){
		bool numIsValid = false;
		int newVal;
		do{
			newVal = randNumTable[randCounter];
			randCounter += counterStep;
			numIsValid = true;
			if (randCounter >= randNumTable.Length){
				randCounter -= randNumTable.Length;
			}
			if (checkAgainst != null){
				for (int i=0; i<checkAgainst.Length; i++){
					if (newVal == checkAgainst[i]){
						numIsValid = false;
						break;
					}
				}
			}
			if (newVal<min || newVal>=max){
				numIsValid=false;
			}
		}while(numIsValid == false);

		return newVal;
	}

}
