// Replacement of Steamworks.NET (the Steam client API): a plain stand-in with no real Steam.
// Settings (environment variables):
//   STEAM_PERSONA_NAME    the name SteamFriends.GetPersonaName gives (default "Player").
//   STEAM_CURRENT_PLAYERS the count NumberOfCurrentPlayers_t.m_cPlayers gives (default 1); a value
//                         that is not a whole number makes the call fail (m_bSuccess 0).
// A call's result is delivered, on a later frame, by SteamManager's Update (see SteamManager.cs)
// to the CallResult set on that call's handle.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;

		public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);

		public SteamAPICall_t(ulong value)
		{
			m_SteamAPICall = value;
		}
	}

	public struct GameOverlayActivated_t
	{
		public byte m_bActive;
	}

	public struct NumberOfCurrentPlayers_t
	{
		public byte m_bSuccess;
		public int m_cPlayers;
	}

	public static class SteamFriends
	{
		public static string GetPersonaName()
		{
			string name = System.Environment.GetEnvironmentVariable("STEAM_PERSONA_NAME");
			return string.IsNullOrEmpty(name) ? "Player" : name;
		}
	}

	public static class SteamUserStats
	{
		public static SteamAPICall_t GetNumberOfCurrentPlayers()
		{
			if (!SteamManager.Initialized)
			{
				return SteamAPICall_t.Invalid;
			}
			string setting = System.Environment.GetEnvironmentVariable("STEAM_CURRENT_PLAYERS");
			int count = 1;
			bool ok = string.IsNullOrEmpty(setting) || int.TryParse(setting, out count);
			NumberOfCurrentPlayers_t result = new NumberOfCurrentPlayers_t();
			result.m_bSuccess = (byte)(ok ? 1 : 0);
			result.m_cPlayers = ok ? count : 0;
			return SteamCalls.Post(result);
		}
	}

	// Steam's overlay callback; the stand-in has no overlay, so it is only registered.
	public class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		DispatchDelegate func;

		public static Callback<T> Create(DispatchDelegate func)
		{
			Callback<T> callback = new Callback<T>();
			callback.func = func;
			return callback;
		}
	}

	public class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		APIDispatchDelegate func;
		ulong waitingFor;

		public static CallResult<T> Create(APIDispatchDelegate func = null)
		{
			CallResult<T> callResult = new CallResult<T>();
			callResult.func = func;
			return callResult;
		}

		// Waits for the result of hAPICall; a call it was waiting for before is dropped.
		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null)
			{
				this.func = func;
			}
			SteamCalls.Unwait(waitingFor);
			waitingFor = hAPICall.m_SteamAPICall;
			if (waitingFor != 0)
			{
				SteamCalls.Wait(waitingFor, Deliver);
			}
		}

		void Deliver(object result)
		{
			waitingFor = 0;
			if (func != null)
			{
				func((T)result, false);
			}
		}
	}

	// The stand-in's queue of call results, run by SteamManager.Update.
	internal static class SteamCalls
	{
		class Pending
		{
			public ulong call;
			public int postedOnFrame;
			public object result;
		}

		static ulong lastCall;
		static readonly List<Pending> pending = new List<Pending>();
		static readonly Dictionary<ulong, System.Action<object>> waiting = new Dictionary<ulong, System.Action<object>>();

		public static SteamAPICall_t Post(object result)
		{
			lastCall++;
			pending.Add(new Pending { call = lastCall, postedOnFrame = Time.frameCount, result = result });
			return new SteamAPICall_t(lastCall);
		}

		// A new start of the client forgets the calls of the last one.
		public static void Clear()
		{
			pending.Clear();
			waiting.Clear();
		}

		public static void Wait(ulong call, System.Action<object> deliver)
		{
			waiting[call] = deliver;
		}

		public static void Unwait(ulong call)
		{
			waiting.Remove(call);
		}

		// Delivers the results posted on earlier frames; one nobody waits for is dropped, as in Steam.
		public static void RunCallbacks()
		{
			List<Pending> ready = pending.FindAll(p => p.postedOnFrame < Time.frameCount);
			foreach (Pending p in ready)
			{
				pending.Remove(p);
				System.Action<object> deliver;
				if (waiting.TryGetValue(p.call, out deliver))
				{
					waiting.Remove(p.call);
					deliver(p.result);
				}
			}
		}
	}
}
