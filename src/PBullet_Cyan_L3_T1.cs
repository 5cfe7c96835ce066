/*
 * On Awake the bullet picks one of six directions at random: north, south or one of the four
 * diagonals. Slot 0 of the array is never filled or chosen, and there is no east or west.
 */
using UnityEngine;


public class PBullet_Cyan_L3_T1 : BulletTest
{
    void Awake()
    {
        Vector2[] directions = new Vector2[7];
        directions[1] = new Vector2(0.0f, 1.0f); // north
        directions[2] = new Vector2(1.0f, 1.0f); // northeast
        directions[3] = new Vector2(1.0f, -1.0f);  // southeast
        directions[4] = new Vector2(0.0f, -1.0f);  // south
        directions[5] = new Vector2(-1.0f, -1.0f);  // southwest
        directions[6] = new Vector2(-1.0f, 1.0f);  // northwest

        // The integer overload excludes the upper bound, so rand is 1 to 6.
        int rand = UnityEngine.Random.Range(1, 7);
        movementDirection = directions[rand];
    }
}
