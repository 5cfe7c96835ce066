// Replacement of Rewired, the input library: ReInput.players.GetPlayer(0) and the Player calls the
// game's scripts make, for the actions "Fire", "Horizontal" and "Vertical" on the keyboard.
// Keys are read from the engine's key state (Input.GetKey/GetKeyDown/GetKeyUp, set by the host).
// Two keyboard map layouts of the category "Default" stand in for the maps of Rewired's editor data:
//   "Default" (loaded at start): arrow keys move, Space fires;
//   "WASD":                      W A S D move,   Space fires.
// The keyboard holds one map of the category; player.controllers.maps.LoadMap puts the named layout in its place.
// GetAxisRaw is digital: -1, 0 or 1 (both keys of an axis held gives 0). GetAxis is that value through the
// digital axis simulation of Rewired's default input behavior: each frame it moves toward the raw value by
// 3 units a second (sensitivity 3, gravity 3), jumping to 0 first when the raw value reverses (snap). A script
// fetches its player when it wakes, and the simulation starts from rest then.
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
			if (playerId < 0 || playerId >= players.Count) return null;
			players[playerId].axes.Clear();
			return players[playerId];
		}
	}

	public enum ControllerType
	{
		Keyboard
	}

	public class Player
	{
		public readonly int id;
		public readonly ControllerHelper controllers = new ControllerHelper();
		// Per axis action: the simulated value and the frame it was last brought up to.
		internal readonly Dictionary<string, KeyValuePair<float, int>> axes = new Dictionary<string, KeyValuePair<float, int>>();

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
			float raw = GetAxisRaw(actionName);
			KeyValuePair<float, int> axis;
			if (!axes.TryGetValue(actionName, out axis)) axis = new KeyValuePair<float, int>(0f, Time.frameCount - 1);
			float value = axis.Key;
			if (value * raw < 0f) value = 0f;
			float step = 3f * Time.unscaledDeltaTime * (Time.frameCount - axis.Value);
			value = raw > value ? System.Math.Min(value + step, raw) : System.Math.Max(value - step, raw);
			axes[actionName] = new KeyValuePair<float, int>(value, Time.frameCount);
			return value;
		}

		public float GetAxisRaw(string actionName)
		{
			bool wasd = controllers.maps.keyboardLayout == "WASD";
			KeyCode negative, positive;
			if (actionName == "Horizontal")
			{
				negative = wasd ? KeyCode.A : KeyCode.LeftArrow;
				positive = wasd ? KeyCode.D : KeyCode.RightArrow;
			}
			else if (actionName == "Vertical")
			{
				negative = wasd ? KeyCode.S : KeyCode.DownArrow;
				positive = wasd ? KeyCode.W : KeyCode.UpArrow;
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

		public class ControllerHelper
		{
			public readonly MapHelper maps = new MapHelper();

			public class MapHelper
			{
				internal string keyboardLayout = "Default";

				public void LoadMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName)
				{
					if (categoryName != "Default" || (layoutName != "Default" && layoutName != "WASD"))
					{
						throw new System.ArgumentException("Rewired: no keyboard map of category \"" + categoryName + "\" and layout \"" + layoutName + "\"");
					}
					keyboardLayout = layoutName;
				}
			}
		}
	}
}
