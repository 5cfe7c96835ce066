using UnityEngine;
using System.Collections;

public class IntroStar : MonoBehaviour {

	public Color[] starCol;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(DoColors());	
	}

	IEnumerator DoColors()
	{
		//give random initial pause before colour change, this gives illusion of random change
		float rand = Random.Range(0.25f, 1.0f);
		
		//start from different colours for each star
		int count = Random.Range(0, starCol.Length);

		while (true)
		{
			GetComponent<SpriteRenderer>().color = starCol[count];
			count ++;

			// Wraps the index back to the first colour, cycling forever.
			if (count == starCol.Length)
				count = 0;

			yield return new WaitForSeconds(rand);
		}
	}
}
