/*
 * Serializable record of the player's name, score and progress counters, with a static current
 * instance.
 */
using UnityEngine;

[System.Serializable]
public class Game {
	public static Game current;
	
	public string playerName;
	public int playerScore = 0;
	public float percentComplete = 0;
	public int numPlanetsCompleted=0;
	public int demoPlanetsCompleted=0;
	public Game () {
	}
}
