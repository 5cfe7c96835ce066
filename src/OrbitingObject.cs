/*
 * An orbiting object spawns a ring of shield nodes around a boss and drives them. Start reads the
 * difficulty value, chooses that many of the eight anchor objects in orbiter_RealPos, spawns
 * orbiter_prefab at each one, and gives each node its anchor, index, 45-degree angle offset and
 * this object as its parent. Update watches the parent's Boss_Enemy.triggered flag, and the first
 * time it is set, TriggerNodes starts rotating this object, shows every node, and after startDelay
 * calls the introduction scan with the node count. Nodes call NodeDestroyed when they die, which
 * lowers the BossShield strength.
 */
using UnityEngine;
using System.Collections;


public class OrbitingObject : MonoBehaviour
{
    /// <summary>
    /// Set once in Update; it stops TriggerNodes from starting twice and keeps RotateRoot looping.
    /// </summary>
    private bool triggered = false;
    /// <summary>
    /// Seconds between rotation steps, before scaling by Global_Vars.objectMoveModifier.
    /// </summary>
    public float rotationDelay = 1f;
    /// <summary>
    /// Degrees turned about z on each rotation step.
    /// </summary>
    public float rotationStep = 1f;
    /// <summary>
    /// Start indexes slots 0 to 7, so eight anchors are needed; slot k pairs with the angle offset
    /// 45 times k.
    /// </summary>
    public GameObject[] orbiter_RealPos;
    public GameObject orbiter_prefab;
    /// <summary>
    /// Start overwrites this with the difficulty value, and at level 9 it is cut back to 8.
    /// </summary>
    private int numNodes = 4;
    public float startDelay = 5; // 'scan' freeze startup time
    GameObject[] nodes;
    GameObject boss_Parent;

    // Use this for initialization
    void Start()
    {
        int difficultyModifier = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
        numNodes = difficultyModifier;
        // This object must have a parent, and that parent must carry Boss_Enemy for Update to
        // work.
        boss_Parent = gameObject.transform.parent.gameObject;
        // The array is sized by the difficulty value; at level 9 it has nine entries, but only
        // eight are filled.
        nodes = new GameObject[numNodes];

        //Make the arrays of positions to use.
        GameObject[] nodePosArr = new GameObject[numNodes];
        int[] angleGapArray = new int[numNodes];
        // Slot k gets an offset of 45 times k, matching the node's eight 45-degree sprite sectors.
        int gap = 45;
        switch (numNodes)
        {
            case 1: //LEVEL 1
                print("LEV 1 ORBITER");
                nodePosArr[0] = orbiter_RealPos[0];
                angleGapArray[0] = gap * (0);
                break;

            // The two nodes sit opposite each other, at slots 0 and 4 with offsets 0 and 180.
            case 2: //LEVEL 2 0, 4
                print("LEV 2 ORBITER");
                nodePosArr[0] = orbiter_RealPos[0];
                angleGapArray[0] = gap * (0);
                nodePosArr[1] = orbiter_RealPos[4];
                angleGapArray[1] = gap * (4);
                break;

            case 3: //LEVEL 3 0, 3, 5
                print("LEV 3 ORBITER");
                nodePosArr[0] = orbiter_RealPos[0];
                angleGapArray[0] = gap * (0);
                nodePosArr[1] = orbiter_RealPos[3];
                angleGapArray[1] = gap * (3);
                nodePosArr[2] = orbiter_RealPos[5];
                angleGapArray[2] = gap * (5);
                break;

            case 4: //LEVEL 4 0, 2, 4, 6
                print("LEV 4 ORBITER");
                nodePosArr[0] = orbiter_RealPos[0];
                angleGapArray[0] = gap * (0);
                nodePosArr[1] = orbiter_RealPos[2];
                angleGapArray[1] = gap * (2);
                nodePosArr[2] = orbiter_RealPos[4];
                angleGapArray[2] = gap * (4);
                nodePosArr[3] = orbiter_RealPos[6];
                angleGapArray[3] = gap * (6);
                break;

            case 5: //LEVEL 5 - 0, 2, 3, 4, 6
                print("LEV 5 ORBITER");
                nodePosArr[0] = orbiter_RealPos[0];
                angleGapArray[0] = gap * (0);
                nodePosArr[1] = orbiter_RealPos[2];
                angleGapArray[1] = gap * (2);
                nodePosArr[2] = orbiter_RealPos[3];
                angleGapArray[2] = gap * (3);
                nodePosArr[3] = orbiter_RealPos[4];
                angleGapArray[3] = gap * (4);
                nodePosArr[4] = orbiter_RealPos[6];
                angleGapArray[4] = gap * (6);
                break;

            // Six nodes are spread over the eight slots, leaving slots 2 and 6 empty.
            case 6: //LEVEL 6 -0,1,3,4,5,7
                print("LEV 6 ORBITER");
                nodePosArr[0] = orbiter_RealPos[0];
                angleGapArray[0] = gap * (0);
                nodePosArr[1] = orbiter_RealPos[1];
                angleGapArray[1] = gap * (1);
                nodePosArr[2] = orbiter_RealPos[3];
                angleGapArray[2] = gap * (3);
                nodePosArr[3] = orbiter_RealPos[4];
                angleGapArray[3] = gap * (4);
                nodePosArr[4] = orbiter_RealPos[5];
                angleGapArray[4] = gap * (5);
                nodePosArr[5] = orbiter_RealPos[7];
                angleGapArray[5] = gap * (7);
                break;

            case 7: //LEVEL 7 -0,1,2,3,4,5,6
                print("LEV 7 ORBITER");
                nodePosArr[0] = orbiter_RealPos[0];
                angleGapArray[0] = gap * (0);
                nodePosArr[1] = orbiter_RealPos[1];
                angleGapArray[1] = gap * (1);
                nodePosArr[2] = orbiter_RealPos[2];
                angleGapArray[2] = gap * (2);
                nodePosArr[3] = orbiter_RealPos[3];
                angleGapArray[3] = gap * (3);
                nodePosArr[4] = orbiter_RealPos[4];
                angleGapArray[4] = gap * (4);
                nodePosArr[5] = orbiter_RealPos[5];
                angleGapArray[5] = gap * (5);
                nodePosArr[6] = orbiter_RealPos[6];
                angleGapArray[6] = gap * (6);
                break;

            case 8: //LEVEL 8 -0,1,2,3,4,5,6,7
                print("LEV 8 ORBITER");
                nodePosArr[0] = orbiter_RealPos[0];
                angleGapArray[0] = gap * (0);
                nodePosArr[1] = orbiter_RealPos[1];
                angleGapArray[1] = gap * (1);
                nodePosArr[2] = orbiter_RealPos[2];
                angleGapArray[2] = gap * (2);
                nodePosArr[3] = orbiter_RealPos[3];
                angleGapArray[3] = gap * (3);
                nodePosArr[4] = orbiter_RealPos[4];
                angleGapArray[4] = gap * (4);
                nodePosArr[5] = orbiter_RealPos[5];
                angleGapArray[5] = gap * (5);
                nodePosArr[6] = orbiter_RealPos[6];
                angleGapArray[6] = gap * (6);
                nodePosArr[7] = orbiter_RealPos[7];
                angleGapArray[7] = gap * (7);
                break;

            case 9: //LEVEL 9 -0,1,2,3,4,5,6,7
                print("LEV 9 ORBITER");
                nodePosArr[0] = orbiter_RealPos[0];
                angleGapArray[0] = gap * (0);
                nodePosArr[1] = orbiter_RealPos[1];
                angleGapArray[1] = gap * (1);
                nodePosArr[2] = orbiter_RealPos[2];
                angleGapArray[2] = gap * (2);
                nodePosArr[3] = orbiter_RealPos[3];
                angleGapArray[3] = gap * (3);
                nodePosArr[4] = orbiter_RealPos[4];
                angleGapArray[4] = gap * (4);
                nodePosArr[5] = orbiter_RealPos[5];
                angleGapArray[5] = gap * (5);
                nodePosArr[6] = orbiter_RealPos[6];
                angleGapArray[6] = gap * (6);
                nodePosArr[7] = orbiter_RealPos[7];
                angleGapArray[7] = gap * (7);
                // Level 9 uses the same eight slots as level 8. Cutting numNodes to 8 keeps the
                // spawn loop and TriggerNodes away from the unfilled ninth entry.
                numNodes = 8;
                break;

            // At difficulty 0 the arrays are empty, so the loop below spawns nothing before the
            // object is removed.
            default:
                print("LEV 0 ORBITER");
                print("ZERO SHIELD!");
                Destroy(gameObject);
                break;
        }

        for (int i = 0; i < numNodes; i++)
        {
            // Every node is set up right after it is spawned; the node reads its own health and
            // firing values from the difficulty in its Start.
            nodes[i] = Instantiate(orbiter_prefab, nodePosArr[i].transform.position, orbiter_prefab.transform.rotation) as GameObject;
            nodes[i].GetComponent<Orbiter_ShieldNode>().realPos = nodePosArr[i];
            nodes[i].GetComponent<Orbiter_ShieldNode>().simpleID = i;
            nodes[i].GetComponent<Orbiter_ShieldNode>().angleGap = angleGapArray[i];
            nodes[i].GetComponent<Orbiter_ShieldNode>().orbiterParent = this.gameObject;
       
        }

    }

    void Update()
    {
        // This is checked every frame, but the local flag means the trigger happens only once.
        if(boss_Parent.GetComponent<Boss_Enemy>().triggered)
        {
            if (triggered == false)
            {
                triggered = true;
                StartCoroutine(TriggerNodes());
            }
        }
    }

      IEnumerator TriggerNodes()
    {
        // Rotation begins at the same moment the nodes are shown.
        StartCoroutine(RotateRoot());
        for (int i =0; i < numNodes; i ++)
        {
            nodes[i].GetComponent<Orbiter_ShieldNode>().TriggerEnemy();
        }

        yield return new WaitForSeconds(startDelay);
        // The scan receives the final node count, so level 9 reports 8.
        GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanBoss_NodeShield(numNodes);

    }

    IEnumerator RotateRoot()
    {
        while (triggered == true)
        {
            // With the defaults (1 degree, 1 second) and a modifier of 1, the object turns 1
            // degree per second. Nodes choose their sprite from their anchor's rotation.
            transform.Rotate(0,0, rotationStep);
            yield return new WaitForSeconds(rotationDelay / Global_Vars.objectMoveModifier);
        }
    }

    public void NodeDestroyed()
    {
        // The shield visual is looked up by name every time a node dies.
        GameObject shieldBlock = GameObject.Find("BossShield_Visual");
       shieldBlock.GetComponent<BossShield>().DecreaseShieldStrength();
    }



}
