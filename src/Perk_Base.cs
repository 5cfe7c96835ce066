/*
 * Sets up a perk at its configured start level: Setup runs InitialAdds, which calls the matching
 * level method for levels 1 to 3 and then the hide hook if invisibleStart is set; subclasses fill
 * in the hooks.
 */
using UnityEngine;

public class Perk_Base : MonoBehaviour {

	public bool damagePerk = false;
	public int startLevel = 0;
	public bool invisibleStart = false;
	public int p_Lev;

	public bool onWeapSelectionScreen = false;

	public virtual void Setup()
	{
		InitialAdds();
	}

	public virtual void InitialAdds()
	{
		// A startLevel of 0 or above 3 calls no level method and leaves p_Lev unchanged.
		switch( startLevel )
		{
			case 1:
				AddPerk_Level_1();
				break;
			case 2:
				AddPerk_Level_2();
				break;
			case 3:
				AddPerk_Level_3();
				break;
		}

		if( invisibleStart )
		{
			DisableElements();
		}
	}

	public virtual void AddPerk_Level_1()
	{
		p_Lev = 1;
	}

	public virtual void AddPerk_Level_2()
	{
		p_Lev = 2;
	}

	public virtual void AddPerk_Level_3()
	{
		p_Lev = 3;
	}

	public virtual void DisableElements()
	{

	}

	public virtual void EnableElements()
	{
		
	}

}
