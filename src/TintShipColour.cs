/*
 * At start, tints the sprite by the first w_Extras entry on the persistent progress object: 1 is
 * yellow, 2 magenta, 3 blue. 0 and any other value keep the current colour.
 */
using UnityEngine;

public class TintShipColour : MonoBehaviour
{

    void Start()
    {
        ConquestProgress cp = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>();
        int extraNum = cp.w_Extras[0];

        switch (extraNum)
        {
            case 0:
                break;

            case 1:
                GetComponent<SpriteRenderer>().color = Color.yellow;
                break;

            case 2:
                GetComponent<SpriteRenderer>().color = Color.magenta;
                break;

            case 3:
                GetComponent<SpriteRenderer>().color = Color.blue;
                break;

            default:
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {
    }
}
