// Replacement of Rewired, the input library: ReInput.players.GetPlayer(0) and the Player calls the
// game's scripts make, for the actions "Fire", "Horizontal" and "Vertical" on the keyboard.
// Keys are read from the engine's key state (Input.GetKey/GetKeyDown/GetKeyUp, set by the host).
// The layout is the row saved by the front end's redefine-keys screen, PlayerPrefs
// "setting_KeysConfig", read on each call:
//   row 0 (the default): arrow keys move, Space fires;
//   row 1:               W A S D move,   Space fires.
// Axes are digital: -1, 0 or 1 (both keys of an axis held gives 0); GetAxis equals GetAxisRaw.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		static readonly PlayerHelper playerHelper = new PlayerHelper();

		public static PlayerHelper players { get { return playerHelper; } }
	}

	public class PlayerHelper
	{
		// One player, id 0, on the keyboard.
		readonly List<Player> players = new List<Player> { new Player(0) };

		// Null for an id that has no player.
		public Player GetPlayer(int playerId)
		{
			return playerId >= 0 && playerId < players.Count ? players[playerId] : null;
		}
	}

	public class Player
	{
		public readonly int id;

		public Player(int id)
		{
			this.id = id;
		}

		public bool GetButton(string actionName)
		{
			return Input.GetKey(ButtonKey(actionName));
		}

		public bool GetButtonDown(string actionName)
		{
			return Input.GetKeyDown(ButtonKey(actionName));
		}

		public bool GetButtonUp(string actionName)
		{
			return Input.GetKeyUp(ButtonKey(actionName));
		}

		public float GetAxis(string actionName)
		{
			return GetAxisRaw(actionName);
		}

		public float GetAxisRaw(string actionName)
		{
			bool row1 = PlayerPrefs.GetInt("setting_KeysConfig") == 1;
			KeyCode negative, positive;
			if (actionName == "Horizontal")
			{
				negative = row1 ? KeyCode.A : KeyCode.LeftArrow;
				positive = row1 ? KeyCode.D : KeyCode.RightArrow;
			}
			else if (actionName == "Vertical")
			{
				negative = row1 ? KeyCode.S : KeyCode.DownArrow;
				positive = row1 ? KeyCode.W : KeyCode.UpArrow;
			}
			else
			{
				throw new System.ArgumentException("Rewired: no axis action named \"" + actionName + "\"");
			}
			float value = 0f;
			if (Input.GetKey(negative)) value -= 1f;
			if (Input.GetKey(positive)) value += 1f;
			return value;
		}

		static KeyCode ButtonKey(string actionName)
		{
			if (actionName == "Fire")
			{
				return KeyCode.Space;
			}
			throw new System.ArgumentException("Rewired: no button action named \"" + actionName + "\"");
		}
	}
}
