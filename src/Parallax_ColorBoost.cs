/*
 * When touch input is in use, brightens the sprite once at start by scaling red, green and blue by
 * 1.5; alpha is unchanged.
 */
using UnityEngine;

public class Parallax_ColorBoost : MonoBehaviour {

    private void Start()
    {
        if (ConquestProgress.useTouch)
        {
            // Make things a bit more illuminated
            Color c = GetComponent<SpriteRenderer>().color;
            c.r *= 1.5f;
            c.g *= 1.5f;
            c.b *= 1.5f;
            GetComponent<SpriteRenderer>().color = c;
        }
    }


}
