/*
 * Exposes the most recently awakened TestScript through Instance; each Awake replaces the previous
 * reference.
 */
using UnityEngine;

public class TestScript: MonoBehaviour {

	private static TestScript instance;
	public string UniqueID;
	public string Name;
	public int Score;

	public static TestScript Instance 
	{
		get
		{
			return instance;
		}
	}	

	private void Awake()
	{
		instance = this;
	}
}
