using UnityEngine;

public class ObjectToLevelColor : MonoBehaviour {

	private Color[] levColor;
	// Use this for initialization
	void Start () {
		// Indexed by planetToPlay; a value outside 0 to 10 throws.
		levColor = new Color[11];
		levColor[0] = Color.white;//origin
		levColor[1] = Color.red;//warmup
		levColor[2] = Color.white;//quad
		levColor[3] = Color.yellow;//hydro
		levColor[4] = Color.yellow;//crossing
		levColor[5] = Color.white;//cyber
		levColor[6] = new Color(0,0.75f,0,1);//glen
		levColor[7] = Color.cyan;//glacier
		levColor[8] = Color.magenta;//urban
		levColor[9] = Color.yellow;//training
		levColor[10] = Color.white;//final
		
		
		int getLev = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().planetToPlay;
		GetComponent<SpriteRenderer>().color = levColor[getLev];
	}

}
