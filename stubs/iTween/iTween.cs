// Replacement of iTween, the tweening library: the members the game's scripts call.
// MoveTo moves a GameObject's world position in a straight line ("easeType" "linear", the only
// ease the scripts use) over "time" seconds of Time.deltaTime, then sends "oncomplete" to
// "onCompleteTarget" (default: the moved object). Hash keys are matched without regard to case.
// A new MoveTo on an object replaces the move running on it, without that move's oncomplete.
// Stop(target) stops the moves running on the object, without their oncomplete.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static readonly List<iTween> tweens = new List<iTween>();

	Vector3 startPos;
	Vector3 endPos;
	float duration;
	float elapsed;
	string onComplete;
	GameObject onCompleteTarget;
	bool isPaused;
	bool isStopped;

	// Pairs of key, value: Hash("position", pos, "time", 1f) -> {position: pos, time: 1}.
	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			throw new System.ArgumentException("iTween.Hash needs pairs of key and value, got " + args.Length + " arguments");
		}
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Dictionary<string, object> a = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args)
		{
			a[e.Key.ToString()] = e.Value;
		}

		Vector3 destination = target.transform.position;
		object pos;
		if (a.TryGetValue("position", out pos))
		{
			if (pos is Transform) destination = ((Transform)pos).position;
			else if (pos is Vector3) destination = (Vector3)pos;
			else throw new System.ArgumentException("iTween.MoveTo: \"position\" must be a Vector3 or a Transform");
		}

		object ease;
		if (a.TryGetValue("easetype", out ease) && ease.ToString().ToLowerInvariant() != "linear")
		{
			throw new System.NotSupportedException("iTween.MoveTo: only easeType \"linear\" is supported, got " + ease);
		}

		// The new move replaces any move running on the same object.
		Stop(target);

		iTween tween = target.AddComponent<iTween>();
		tween.startPos = target.transform.position;
		tween.endPos = destination;
		tween.duration = a.ContainsKey("time") ? System.Convert.ToSingle(a["time"]) : 1f;
		tween.onComplete = a.ContainsKey("oncomplete") ? (string)a["oncomplete"] : null;
		tween.onCompleteTarget = a.ContainsKey("oncompletetarget") ? (GameObject)a["oncompletetarget"] : target;
		tweens.Add(tween);
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween tween in TweensOn(target))
		{
			tween.isPaused = true;
		}
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween tween in TweensOn(target))
		{
			tween.isPaused = false;
		}
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in TweensOn(target))
		{
			tween.Stop();
		}
	}

	// Running moves on the object; moves on destroyed objects are dropped from the list.
	static List<iTween> TweensOn(GameObject target)
	{
		tweens.RemoveAll(t => t == null || t.isStopped);
		return tweens.FindAll(t => t.gameObject == target);
	}

	void Stop()
	{
		isStopped = true;
		tweens.Remove(this);
		Destroy(this);
	}

	void Update()
	{
		if (isStopped || isPaused)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (duration > 0f && elapsed < duration)
		{
			transform.position = Vector3.Lerp(startPos, endPos, elapsed / duration);
			return;
		}
		transform.position = endPos;
		Stop();
		if (onComplete != null && onCompleteTarget != null)
		{
			onCompleteTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDestroy()
	{
		tweens.Remove(this);
	}
}
