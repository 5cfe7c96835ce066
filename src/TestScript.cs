using UnityEngine;

public class TestScript: MonoBehaviour {

	private static TestScript instance5;
	public string UniqueID;
	public string Name;
	public int Score;

	public static TestScript Instance 
	{
		get
		{
			return instance5;
		}
	}	

	private void Awake()
	{
		instance5 = this;
	}
}
