using UnityEngine;

/// <summary>
/// Palette slots of the colour-swap texture (`_SwapTex`): a sprite pixel whose red value is the slot takes the
/// colour written there (InWaterColorChange).
/// </summary>
public enum SwapIndex {
	Outline
}
