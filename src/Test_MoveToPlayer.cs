/*
 * Every 0.2 seconds, steps at most 8 units toward the "Ship" object's local position and snaps to
 * an 8-unit grid.
 */
using UnityEngine;
using System.Collections;

public class Test_MoveToPlayer : MonoBehaviour {

    GameObject ship;

    // Use this for initialization
    void Start () {
        ship = GameObject.Find("Ship");
        StartCoroutine(MoveMe());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator MoveMe()
    {
        while (true)
        {
            Vector3 dest = ship.transform.localPosition;
            Vector3 myPos = transform.localPosition;
            myPos = Vector3.MoveTowards(myPos, dest, 8);
            // Integer division truncates toward zero, so 21.5 becomes 21 and then 16, and -21.5
            // becomes -16.
            myPos.x = (int)myPos.x / 8 * 8;
            myPos.y = (int)myPos.y / 8 * 8;
            transform.localPosition = myPos;
            yield return new WaitForSeconds(0.2f);
        }

    }
}
