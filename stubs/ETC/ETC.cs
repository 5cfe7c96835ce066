// Replacement of the touch-control package (EasyTouch Controls): the ETCButton and ETCInput
// members the game's scripts use. ETCArea and ETCSetDirectActionTransform are the game's own
// files in src/. There are no touches in the stand-in, so a button keeps its tints and an axis
// keeps the transform it is given to drive.
using System.Collections.Generic;
using UnityEngine;

// The on-screen button; its tints for the up and the pressed state.
public class ETCButton : MonoBehaviour
{
	public Color normalColor = Color.white;
	public Color pressedColor = new Color(0.5f, 0.5f, 0.5f, 1f);
}

public static class ETCInput
{
	static readonly Dictionary<string, Transform> axisDirectTransforms = new Dictionary<string, Transform>();

	// Makes t the transform that the axis named axisName moves directly.
	public static void SetAxisDirecTransform(string axisName, Transform t)
	{
		axisDirectTransforms[axisName] = t;
	}
}
