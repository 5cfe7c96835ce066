/*
 * A data-only component that holds a planet's naming, generation, map placement and presentation
 * values for other scripts to read. It has no behaviour of its own.
 */
using UnityEngine;

public class Planet_Data : MonoBehaviour 
{
	public int simpleID;

	public string planetName_Type;
	
	public string planetName_1;

	public string planetName_2;

	public int planetType;

	public int randSeed;

	public int difficultyModifier;

	public int galaxyMapCoords_X;

	public int galaxyMapCoords_Y;

	public Color textCol;

	public int idolLocation;

	public int idolAdjacent;

	public int discoveryOrder;

	public Sprite conqueredSprite;
	
	public AudioClip[] audio_Ambience;
}
