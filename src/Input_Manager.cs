using UnityEngine;
using Rewired;

//handles player input from mobile touch panel and keyboard, need to specify which player script is attached to
public class Input_Manager : MonoBehaviour {

	public bool allowControl;
	public int touchPanelID;

	/// <summary>
	/// Only player 0 is read, so this script drives a single player.
	/// </summary>
	Player player;

	void Awake()
	{
		player = ReInput.players.GetPlayer(0);
		LoadKeysConfig();
	}

	//load the keyboard layout saved by the front end's redefine keys screen: row 0 the arrow keys, row 1 W A S D
	public void LoadKeysConfig()
	{
		player.controllers.maps.LoadMap(ControllerType.Keyboard, 0, "Default", PlayerPrefs.GetInt("setting_KeysConfig") == 1 ? "WASD" : "Default");
	}

	//PC controls
	void Update()
	{
		//only apply controls while game running
		if (allowControl == true)
		{
			if (player.GetButton("Fire") == true)
			{
				SendMessage("FireButtonPressed", SendMessageOptions.DontRequireReceiver);
			}

			if (player.GetButtonUp("Fire") == true)
			{
				SendMessage("FireButtonReleased", SendMessageOptions.DontRequireReceiver);
			}

			//put axes into vector variable
			Vector2 vec = new Vector2(0.0f, 0.0f);

			vec.x = player.GetAxis("Horizontal");
			vec.y = player.GetAxis("Vertical");

			//if horizontal axis is being used, get raw value to make sure ship moves at regular speed (not reduced) at the edges of the game space
			if (player.GetAxisRaw("Horizontal") != 0.0f)
			{
				// Raw value replaces the smoothed one whenever the raw axis is non-zero, so speed does
				// not drop off near the edges.
				vec.x = player.GetAxisRaw("Horizontal");
			}

			//if vertical axis is being used, get raw value to make sure ship moves at regular speed (not reduced) at the top of the game space
			if (player.GetAxisRaw("Vertical") != 0.0f)
			{
				vec.y = player.GetAxisRaw("Vertical");
			}

			//send ship vector as long as there ISN'T no vector (inputs haven't been used)
			if (vec.x != 0.0f || vec.y	!= 0.0f)
			{
				// Nothing is sent when both axes are zero, so receivers only hear about active
				// input.
				SendMessage("DirectionInput", vec, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	//--

	//touch panel controls
	public void VirtualJoystick_Direction(Vector2 moveDir)
	{
		if (allowControl == true)
		{
			// Touch callbacks go through the same allowControl gate and message names as keyboard
			// and gamepad input.
			SendMessage("DirectionInput", moveDir, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void VirtualJoystick_Released()
	{		
		if (allowControl == true)
		{
			SendMessage("DirectionInput_Ended", SendMessageOptions.DontRequireReceiver);
		}
	}
		
	public void VirtualJoystick_FireButtonPressed()
	{		
		if (allowControl == true)
		{
			SendMessage("FireButtonPressed", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void VirtualJoystick_FireButtonReleased()
	{		
		if (allowControl == true)
		{
			SendMessage("FireButtonReleased", SendMessageOptions.DontRequireReceiver);
		}
	}

	//--

	//turn on asteroids levels when playing video sequence ins levels
	public void GivePlayerControl()
	{
		// Nothing here clears allowControl, so once granted control stays on.
		allowControl = true;
	}
}
