using UnityEngine;

public class Tutorial_LevelBuilder : Level_Builder {

	//This is a hack I'm using for the 'Dragger' mechanic for the prototype

	public GameObject[] test_Sections_Alt;

	/// <summary>
	/// The sections are swapped before base.Start, so the builder works on the alternate set when
	/// the dragger is off.
	/// </summary>
	public override void Start()//Needs to be Overriden because Sections can't be set beforehand as with Interstr and Tutorial
	{
		if(!ConquestProgress.useDragger)
		{
			test_Sections = test_Sections_Alt;
		}

		base.Start();
	}

}
