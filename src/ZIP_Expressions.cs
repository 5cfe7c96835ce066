/*
 * After a 4 second delay, loops forever: it shows a random expression for 1 to 5 seconds, then the
 * neutral sprite at index 0 for 4 to 8 seconds. It drives either a SpriteRenderer or a UI Image on
 * the same object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ZIP_Expressions : MonoBehaviour {

    public Sprite[] zip_Expressions;

	// Use this for initialization
	void Start () 
    {
        StartCoroutine(DoExpressions());
	}

    private IEnumerator DoExpressions()
    {
        yield return new WaitForSeconds(4.0f);


        while (true)
        {
            float rand = Random.Range(1.0f, 5.0f);
            // Integer Random.Range excludes its upper bound and starts at 1, so with 5 sprites the
            // pick is 1 to 4 and never the neutral one.
            int rand2 = Random.Range(1, zip_Expressions.Length);

            // Both component types are checked, and both are updated when both exist.
            if (gameObject.GetComponent<SpriteRenderer>())
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = zip_Expressions[rand2];
            }
            if (gameObject.GetComponent<Image>())
            {
                gameObject.GetComponent<Image>().sprite = zip_Expressions[rand2];
            }

            yield return new WaitForSeconds(rand);

            if (gameObject.GetComponent<SpriteRenderer>())
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = zip_Expressions[0];
            }
            if (gameObject.GetComponent<Image>())
            {
                gameObject.GetComponent<Image>().sprite = zip_Expressions[0];
            }

            rand = Random.Range(4.0f, 8.0f);

            yield return new WaitForSeconds(rand);
        }


    }



}
