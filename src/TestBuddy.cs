/*
 * Draws a trail of trailNum prefab copies behind the object named "Ship". In each frame where the
 * ship's local position changed, the trail shifts one slot toward its tail and a catch-up
 * coroutine restarts. Once the ship stops, that coroutine keeps shifting every 0.25 seconds, so
 * the segments settle onto the ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestBuddy : MonoBehaviour
{
    GameObject ship;
    GameObject[] shipTrail;
    public int trailNum;
    public GameObject trailPrefab;
    Vector3 oldShipPos;
    // Use this for initialization
    void Start()
    {
        ship = GameObject.Find("Ship");
        oldShipPos = ship.transform.localPosition;
        // trailNum must be at least 1, because slot 0 is written on every shift.
        shipTrail = new GameObject[trailNum];
        for (int i = 0; i < shipTrail.Length; i++)
        {
            shipTrail[i] = Instantiate(trailPrefab, ship.transform.position, trailPrefab.transform.rotation) as GameObject;
            // Parenting each segment to the ship's parent puts it in the same local space as the
            // ship, and the localPosition copies rely on that.
            shipTrail[i].transform.parent = ship.transform.parent;
        }

    }
	
    // Update is called once per frame
    void Update()
    {
        Vector3 newShipPos = ship.transform.localPosition;
        if (oldShipPos != newShipPos)
        {
            // Stopping by name first keeps just one catch-up loop running. The string form matches
            // the string StartCoroutine call below.
            StopCoroutine("TrailCatchUp");
            UpdateTrail();
            StartCoroutine("TrailCatchUp");
        }
    }

    void UpdateTrail()
    {
        // Walking from tail to head lets each segment take its neighbour's position before that
        // neighbour is overwritten.
        for (int i = shipTrail.Length - 1; i > 0; i--)
        {
            shipTrail[i].transform.localPosition = shipTrail[i - 1].transform.localPosition;
        }
        shipTrail[0].transform.localPosition = oldShipPos;
        oldShipPos = ship.transform.localPosition;
    }

    IEnumerator TrailCatchUp()
    {
        yield return new WaitForSeconds(0.25f);

        while (true)
        {
            for (int i = shipTrail.Length - 1; i > 0; i--)
            {
                shipTrail[i].transform.localPosition = shipTrail[i - 1].transform.localPosition;
            }
            shipTrail[0].transform.localPosition = oldShipPos;
            oldShipPos = ship.transform.localPosition;
            yield return new WaitForSeconds(0.25f);
        }

    }

    IEnumerator MoveMe()
    {
        Vector3 pos = gameObject.transform.localPosition;
        while (true)
        {
            if (pos.x < ship.transform.localPosition.x)
            {
                pos.x += 8;
            }
            gameObject.transform.localPosition = pos;
            yield return new WaitForSeconds(2);
        }

    }
}
