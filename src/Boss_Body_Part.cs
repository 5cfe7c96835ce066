/*
 * Tints this sprite at start with a colour drawn at random from colorRange when randomBaseColor is
 * set; otherwise the renderer colour is left as it is.
 */
using UnityEngine;

public class Boss_Body_Part : MonoBehaviour {

public Sprite[] frames;
public Color[] colorRange;
private Color baseCol;
public bool randomBaseColor = true;

void Start () {
	if (randomBaseColor) {
		int rand = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0, colorRange.Length, null);
		baseCol = colorRange[rand];
		GetComponent<SpriteRenderer>().color = baseCol;
	}
}

// Update is called once per frame
void Update () {
}

}
