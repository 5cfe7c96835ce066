/*
 * Builds a ring-shaped barrier enemy from a fixed path of 54 unit steps: when triggered it walks
 * the path in 8-unit steps from its own position, records each point with a sprite index, and
 * spawns up to 25 segments on every second point, with one weak point and optional gaps. When the
 * weak point reports its destruction, a coroutine explodes segments outward from it in both
 * directions, one pair every half second, then destroys the barrier.
 */
using UnityEngine;
using System.Collections;

public class CircleBarrier : BasicEnemy {
    public int circleSegsMax = 24;
    private GameObject[] circleSegs;
    public GameObject circleSegProto;
    public GameObject circleWeakPointProto;

    public Sprite[] circleSegDefaultSprite;
    public Sprite[] circleSegWeakpointSprite;
    
    private Vector3[] circleOffset;
    private int circleSize;

    public int[] moveCounter;
    public Vector3[] circlePosition;
    public int[] circleRotation;
     
    public int weakPoint;
    public int[] gaps;

    public override void Start() {
        //Provide Cycle:
        circleOffset = new Vector3[54];
        // In each entry x and y are a step of -1, 0 or 1 per axis and z is the sprite index of the
        // point the step leaves from; circleSize has to match the 54 entries.
        circleSize = 54;
        circleOffset[0] = new Vector3(1, 0, 8);
        circleOffset[1] = new Vector3(1, 0, 8);
        circleOffset[2] = new Vector3(1, 0, 8);
        circleOffset[3] = new Vector3(1, -1, 8);
        circleOffset[4] = new Vector3(1, 0, 7);
        circleOffset[5] = new Vector3(1, -1, 7);
        circleOffset[6] = new Vector3(1, -1, 7);
        circleOffset[7] = new Vector3(1, -1, 7);
        circleOffset[8] = new Vector3(0, -1, 4);
        circleOffset[9] = new Vector3(1, -1, 4);
        circleOffset[10] = new Vector3(0, -1, 4);
        circleOffset[11] = new Vector3(0, -1, 4);
        circleOffset[12] = new Vector3(0, -1, 4);
        circleOffset[13] = new Vector3(0, -1, 4);
        circleOffset[14] = new Vector3(0, -1, 4);
        circleOffset[15] = new Vector3(0, -1, 4);
        circleOffset[16] = new Vector3(-1, -1, 4);
        circleOffset[17] = new Vector3(0, -1, 1);
        circleOffset[18] = new Vector3(-1, -1, 1);
        circleOffset[19] = new Vector3(-1, -1, 1);
        circleOffset[20] = new Vector3(-1, -1, 1);
        circleOffset[21] = new Vector3(-1, 0, 2);
        circleOffset[22] = new Vector3(-1, -1, 2);
        circleOffset[23] = new Vector3(-1, 0, 2);
        circleOffset[24] = new Vector3(-1, 0, 2);
        circleOffset[25] = new Vector3(-1, 0, 2);
        circleOffset[26] = new Vector3(-1, 0, 2);
        circleOffset[27] = new Vector3(-1, 0, 2);
        circleOffset[28] = new Vector3(-1, 0, 2);
        circleOffset[29] = new Vector3(-1, 0, 2);
        circleOffset[30] = new Vector3(-1, 1, 2);
        circleOffset[31] = new Vector3(-1, 0, 3);
        circleOffset[32] = new Vector3(-1, 1, 3);
        circleOffset[33] = new Vector3(-1, 1, 3);
        circleOffset[34] = new Vector3(-1, 1, 3);
        circleOffset[35] = new Vector3(0, 1, 6);
        circleOffset[36] = new Vector3(-1, 1, 6);
        circleOffset[37] = new Vector3(0, 1, 6);
        circleOffset[38] = new Vector3(0, 1, 6);
        circleOffset[39] = new Vector3(0, 1, 6);
        circleOffset[40] = new Vector3(0, 1, 6);
        circleOffset[41] = new Vector3(0, 1, 6);
        circleOffset[42] = new Vector3(0, 1, 6);
        circleOffset[43] = new Vector3(1, 1, 6);
        circleOffset[44] = new Vector3(0, 1, 9);
        circleOffset[45] = new Vector3(1, 1, 9);
        circleOffset[46] = new Vector3(1, 1, 9);
        circleOffset[47] = new Vector3(1, 1, 9);
        circleOffset[48] = new Vector3(1, 0, 8);
        circleOffset[49] = new Vector3(1, 1, 8);
        circleOffset[50] = new Vector3(1, 0, 8);
        circleOffset[51] = new Vector3(1, 0, 8);
        circleOffset[52] = new Vector3(1, 0, 8);
        circleOffset[53] = new Vector3(1, 0, 8);
        base.Start();
    }

    public override void AdditionalTriggerEnemy() {
        base.AdditionalTriggerEnemy();

        //Setup Exactly Where the Circle Pieces will be and what they should look like

        circlePosition = new Vector3[circleSize];
        circleRotation = new int[circleSize];
        // Point i is the position before step i is added, so point 0 is the barrier's own local
        // position.
        Vector3 posLocation = this.transform.localPosition;
        for (int i = 0; i < circleSize; i++) {
            //Work top down



            circlePosition[i] = posLocation;
            // Example: starting at (0, 0), points 0 to 3 are (0, 0), (8, 0), (16, 0), (24, 0);
            // step 3 is (1, -1), so point 4 is (32, -8). z is kept as the rotation and zeroed so
            // it does not move the point.
            Vector3 moveOffset = circleOffset[i];
            circleRotation[i] = (int)moveOffset.z;
            moveOffset.z = 0;
            posLocation += (moveOffset * 8f);
        }







        // Segment i sits on path point 2i, so the 25 segments use points 0 to 48.
        circleSegs = new GameObject[25];
        moveCounter = new int[25];
        int counter = 0;
        for (int i = 0; i < 25; i++) {
            Vector3 spawnPos = circlePosition[counter];
            // Each segment gets its own depth, i * 0.01, so overlapping sprites stack in a fixed
            // order.
            spawnPos.z = i * 0.01f;

            bool failed = false;
            // A segment listed in gaps is not spawned and its slot stays null, but its moveCounter
            // entry is still recorded.
            for (int f = 0; f < gaps.Length; f++) {
                if (gaps[f] == i) {
                    failed = true;
                    break;
                }
            }
            if (!failed) {
                if (i == weakPoint) {
                    circleSegs[i] = Instantiate(circleWeakPointProto, spawnPos, circleWeakPointProto.transform.rotation) as GameObject;
                    circleSegs[i].transform.parent = this.transform.parent;
                    // The sprite index is the rotation of path point counter (2 * i), where the segment sits.
                    circleSegs[i].GetComponent<SpriteRenderer>().sprite = circleSegWeakpointSprite[circleRotation[counter]];
                    circleSegs[i].GetComponent<CircleBarrierWeakPoint>().parentScriptObject = this.gameObject;
                } else {
                    circleSegs[i] = Instantiate(circleSegProto, spawnPos, circleSegProto.transform.rotation) as GameObject;
                    circleSegs[i].transform.parent = this.transform.parent;
                    circleSegs[i].GetComponent<SpriteRenderer>().sprite = circleSegDefaultSprite[circleRotation[counter]];
                }
            }
            moveCounter[i] = counter;

            // Two increments per segment skip every other path point.
            counter++;
            counter++;
        }
    }

    public void WeakPointDestroyed() {
        StartCoroutine(ExplosionChain());
    }

    private IEnumerator ExplosionChain() {
        int upChain = weakPoint;
        int downChain = weakPoint;

        Vector3 spawnPos = circleSegs[weakPoint].transform.position;
        spawnPos.z -= 0.02f;
        Instantiate(explosion, spawnPos, explosion.transform.rotation);

        Destroy(circleSegs[weakPoint]);
        // Runs until upChain reaches 0 and downChain reaches 24; null gap slots fail the checks
        // and are skipped. Example: weakPoint 10 needs 14 passes because the upper side takes 14,
        // so the barrier is destroyed about 7 seconds after the weak point.
        while (upChain > 0 || downChain < 24) {
            upChain--;
            if (upChain >= 0) {
                if (circleSegs[upChain]) {
                    spawnPos = circleSegs[upChain].transform.position;
                    spawnPos.z -= 0.02f;
                    Instantiate(explosion, spawnPos, explosion.transform.rotation);
                    Destroy(circleSegs[upChain]);
                }
            }

            downChain++;
            if (downChain < 25) {
                if (circleSegs[downChain]) {
                    spawnPos = circleSegs[downChain].transform.position;
                    spawnPos.z -= 0.02f;
                    Instantiate(explosion, spawnPos, explosion.transform.rotation);
                    Destroy(circleSegs[downChain]);
                }
            }
            
            yield return new WaitForSeconds(0.5f);
        }

        // Destroyed only after the last pass's wait.
        Destroy(this.gameObject);
    }
}
