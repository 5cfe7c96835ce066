/*
 * Enemy turret that, every movementDelay seconds while the player ship exists, picks one of five
 * sprites from the player's direction.
 */
using UnityEngine;
using System.Collections;

public class Turret : BasicEnemy
{
    public Sprite[] turretSprite;
    int turretAngle;
    GameObject playerShip;

    bool ceilingTurret;
    public override void AdditionalSetup()
    {
        playerShip = GameObject.Find("Ship");
        if (gameObject.transform.localScale.y < 0)
        {
            // A negative y scale marks a flipped turret, and its angle sign is inverted below.
            ceilingTurret = true;
        }
    }
    public override IEnumerator DoAnimation()
    {
        while (playerShip != null)
        {
            Vector3 dir = playerShip.transform.position - transform.position;
            // Puts the offset into the player ship's local axes before Atan2, which gives degrees
            // from -180 to 180.
            dir = playerShip.transform.InverseTransformDirection(dir);
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            if (ceilingTurret)
            {
                angle *= -1;
            }
    
            // 45-degree bands around 180, 135, 90, 45 and 0 select sprites 0 to 4; for example,
            // 100 degrees gives 2. A negative angle matches no band, so the last sprite stays.
            if (angle <= 180 && angle > 157.5)
            {
                turretAngle = 0;
            }
            
            if (angle <= 157.5 && angle > 112.5)
            {
                turretAngle = 1;
            }
            
            if (angle <= 112.5 && angle > 67.5)
            {
                turretAngle = 2;
            }
            
            if (angle <= 67.5 && angle > 22.5)
            { 
                turretAngle = 3;
            }

            if (angle <= 22.5 && angle >= 0)
            {
                turretAngle = 4;
            }
            gameObject.GetComponent<SpriteRenderer>().sprite = turretSprite[turretAngle];
            yield return new WaitForSeconds(movementDelay);
        } 
    }
}
