/*
 * Draws the link pieces of one vine segment. Its From and To child sprites are turned to point at
 * the neighbours in linkFrom and linkTo, and are hidden when a neighbour is missing. VineWeapon
 * fills the links after instantiating each bit and calls UpdateSprites on every trail step.
 */
using UnityEngine;
using System.Collections;

public class VineBit : MonoBehaviour {

	public Sprite[] directionLinks_A;
	public Sprite background;

    GameObject fromBit;
    GameObject toBit;
    public GameObject linkFrom;
    public GameObject linkTo;
	Vector3 oldLinkFromPos;
	Vector3 oldLinkToPos;

    void Awake () {
        fromBit = transform.FindChild("From").gameObject;
        toBit = transform.FindChild("To").gameObject;
    }

	// Use this for initialization
	void Start () {
		// VineWeapon sets the links after Instantiate and before Start runs, so a bit missing
		// either link, such as the chain's last, starts with both pieces transparent.
		if (linkFrom == null || linkTo == null) {
			Color toBitColor = toBit.GetComponent<SpriteRenderer>().color;
		    toBitColor.a = 0;
		    toBit.GetComponent<SpriteRenderer>().color = toBitColor;

            Color fromBitColor = fromBit.GetComponent<SpriteRenderer>().color;
		    fromBitColor.a = 0;
		    fromBit.GetComponent<SpriteRenderer>().color = fromBitColor;
		}
	}

	IEnumerator SwitchSpriteBank () {
		while (true) {
			UpdateSprites();

			float gap = Random.Range(0.05f, 0.3f);
			yield return new WaitForSeconds(gap);
		}


	}

	public void UpdateSprites(){
        // A bit whose collider starts disabled becomes collidable on its first refresh.
        if (!GetComponent<BoxCollider2D>().enabled) {
            GetComponent<BoxCollider2D>().enabled = true;
        }

		if (linkFrom != null) {
			int spriteBitF = 0;
		    spriteBitF = DetermineDirection(gameObject, linkFrom);
		    fromBit.GetComponent<SpriteRenderer>().sprite = directionLinks_A[spriteBitF];
		} else {
			fromBit.GetComponent<SpriteRenderer>().enabled = false;
		}
	
		if (linkTo != null) {
			int spriteBitT = 0;
		    spriteBitT = DetermineDirection(gameObject, linkTo);
		    toBit.GetComponent<SpriteRenderer>().sprite = directionLinks_A[spriteBitT];
		} else {
			toBit.GetComponent<SpriteRenderer>().enabled = false;
		}
		
	}

	int DetermineDirection(GameObject obj1, GameObject obj2){
		Vector3 obj1Pos = obj1.transform.localPosition;
		Vector3 obj2Pos = obj2.transform.localPosition;

		// The cast applies to ang before the integer division, and both truncate toward zero, so
		// loc 0 covers roughly -45 to 45 degrees. For example, 100 degrees gives loc 2 and sprite
		// 1, while -100 gives loc -2 and sprite 5.
		float ang = Mathf.Atan2(obj2Pos.y-obj1Pos.y,obj2Pos.x-obj1Pos.x) * 180 / Mathf.PI ;
		int loc = (int)ang/45;
		int spriteBit = 0;

		switch(loc){
		    case 2:
		        spriteBit = 1;
		        break;
		    case 1:
		        spriteBit = 2;
		        break;
		    case 0:
		        spriteBit = 3;
		        break;
		    case -1:
		        spriteBit = 4;
		        break;
		    case -2:
		        spriteBit = 5;
		        break;
		    case -3:
		        spriteBit = 6;
		        break;
		    case 4:
		        spriteBit = 7;
		        break;
            case 3:
                spriteBit = 8;
                break;
		    // Any other loc, such as -4 at exactly -180 degrees, prints a warning and uses sprite
		    // 0; directionLinks_A needs at least nine sprites, for indexes 0 to 8.
		    default:
		    print ("NO ANGLE!");
		    break;
		
		}

		return spriteBit;
	}

	public void MakeInactive () {
		// Alpha changes apply only when both links exist, so end bits keep their state.
		if (linkFrom != null && linkTo != null) {
			Color toBitColor = toBit.GetComponent<SpriteRenderer>().color;
		    toBitColor.a = 0;
		    toBit.GetComponent<SpriteRenderer>().color = toBitColor;

            Color fromBitColor = fromBit.GetComponent<SpriteRenderer>().color;
		    fromBitColor.a = 0;
		    fromBit.GetComponent<SpriteRenderer>().color = fromBitColor;
		}
	}

	public void MakeActive () {
		if (linkFrom != null && linkTo != null) {
			Color toBitColor = toBit.GetComponent<SpriteRenderer>().color;
		    toBitColor.a = 1;
		    toBit.GetComponent<SpriteRenderer>().color = toBitColor;

            Color fromBitColor = fromBit.GetComponent<SpriteRenderer>().color;
		    fromBitColor.a = 1;
		    fromBit.GetComponent<SpriteRenderer>().color = fromBitColor;
		}
	}

}
