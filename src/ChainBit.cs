/*
 * Draws a two-piece chain link: the From and To child sprites are chosen from direction sprite
 * banks so each points from this object toward linkFrom or linkTo. A coroutine picks bank B or C
 * at random every 0.05 to 0.3 seconds and redraws, so the link flickers. With either link unset,
 * both children are made transparent at start and the missing side's sprite is cleared.
 */
using UnityEngine;
using System.Collections;

public class ChainBit : MonoBehaviour {

    public Sprite[] directionLinks_A;
    public Sprite[] directionLinks_B;
    public Sprite[] directionLinks_C;
    
    private GameObject fromBit;
    private GameObject toBit;

    public GameObject linkFrom;
    public GameObject linkTo;
    private Vector3 oldLinkFromPos;
    private Vector3 oldLinkToPos;

    private int spriteBankIndex;

    void Awake() {
        fromBit = this.transform.FindChild("From").gameObject;
        toBit = this.transform.FindChild("To").gameObject;
    }

    void Start() {
        // A single missing link hides both halves, not just the missing one.
        if (linkFrom == null || linkTo == null) {
            //Whole Thing is Disabled!
            Color c = toBit.GetComponent<SpriteRenderer>().color;
            c.a = 0;
            toBit.GetComponent<SpriteRenderer>().color = c;

            c = fromBit.GetComponent<SpriteRenderer>().color;
            c.a = 0;
            fromBit.GetComponent<SpriteRenderer>().color = c;
        }

        StartCoroutine(SwitchSpriteBank());
    }

    private IEnumerator SwitchSpriteBank() {
        while (true) {
            //Switch randomly between the "B" and "C" banks
            spriteBankIndex = Random.Range(1, 3);
            UpdateSprites();

            // The wait is redrawn every pass, so the interval between redraws varies.
            float gap = Random.Range(0.05f, 0.3f);
            yield return new WaitForSeconds(gap);
        }
    }

    public void UpdateSprites() {
        if (linkFrom != null && linkTo != null) {
            int fromPointer, toPointer;
            fromPointer = DetermineDirection(this.gameObject, linkFrom);
            toPointer = DetermineDirection(this.gameObject, linkTo);

            switch (spriteBankIndex) {
                case 0:
                    fromBit.GetComponent<SpriteRenderer>().sprite = directionLinks_A[fromPointer];
                    toBit.GetComponent<SpriteRenderer>().sprite = directionLinks_A[toPointer];
                    break;
                case 1:
                    fromBit.GetComponent<SpriteRenderer>().sprite = directionLinks_B[fromPointer];
                    toBit.GetComponent<SpriteRenderer>().sprite = directionLinks_B[toPointer];
                    break;
                case 2:
                    fromBit.GetComponent<SpriteRenderer>().sprite = directionLinks_C[fromPointer];
                    toBit.GetComponent<SpriteRenderer>().sprite = directionLinks_C[toPointer];
                    break;
            }            
        } else {
            if (linkFrom == null) {
                fromBit.GetComponent<SpriteRenderer>().sprite = null;
            }
            if (linkTo == null) {
                toBit.GetComponent<SpriteRenderer>().sprite = null;
            }
        }

        

    }

    //Retrieve an Integer 0 to 8 corresponding to the 8 rotations you'll need.
    private int DetermineDirection(GameObject obj1, GameObject obj2) {
        // The float angle is cast to int before dividing by 45, and integer division truncates
        // toward zero, so -44 to 44 degrees maps to index 3, 45 to 89 to 2, 90 to 134 to 1 and 135
        // to 179 to 8. Examples: 100 degrees gives quotient 2 and index 1; -170 gives -3 and index
        // 6; exactly 180 gives 4 and index 7. Any other quotient prints a message and returns 0.
        Vector3 pos1 = obj1.transform.localPosition;
        Vector3 pos2 = obj2.transform.localPosition;

        float angle = Mathf.Atan2(pos2.y - pos1.y, pos2.x - pos1.x) * 180 / Mathf.PI;
        int angleInt = (int)angle / 45;
        int spriteType_int = 0;
        switch (angleInt) {
            case 2:
                spriteType_int = 1;
                break;
            case 1:
                spriteType_int = 2;
                break;
            case 0:
                spriteType_int = 3;
                break;
            case -1:
                spriteType_int = 4;
                break;
            case -2:
                spriteType_int = 5;
                break;
            case -3:
                spriteType_int = 6;
                break;
            case 4:
                spriteType_int = 7;
                break;
            case 3:
                spriteType_int = 8;
                break;
            default:
                print("NO ANGLE!");
                break;
        }
        
        return spriteType_int;
    }
}
