// Stands in for the iTween tweening plugin: ScaleTo, MoveTo and PunchScale in the forms the game calls, tweened over frames, with the completion message sent to the given object.
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind
	{
		Scale,
		Move,
		Punch
	}

	Kind kind;
	Vector3 from, to;
	float duration, delay, elapsed;
	bool realTime;
	float lastRealTime;
	GameObject completeTarget;
	string completeMessage;

	/// <summary>ignoreTimeScale: the tween runs on real time, so it finishes while the game is paused.</summary>
	public static void ScaleTo(GameObject target, Vector3 scale, float time, bool ignoreTimeScale, GameObject onCompleteTarget, string onComplete)
	{
		Begin(target, Kind.Scale, target.transform.localScale, scale, time, 0f, ignoreTimeScale, onCompleteTarget, onComplete);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time, float delay, bool isLocal, bool ignoreTimeScale)
	{
		Vector3 start = isLocal ? target.transform.localPosition : target.transform.position;
		iTween t = Begin(target, Kind.Move, start, position, time, delay, ignoreTimeScale, null, null);
		t.local = isLocal;
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Begin(target, Kind.Punch, target.transform.localScale, amount, time, 0f, false, null, null);
	}

	bool local;

	static iTween Begin(GameObject target, Kind kind, Vector3 from, Vector3 to, float time, float delay, bool realTime, GameObject completeTarget, string completeMessage)
	{
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running.kind == kind)
			{
				Destroy(running);
			}
		}
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.from = from;
		t.to = to;
		t.duration = time;
		t.delay = delay;
		t.realTime = realTime;
		t.lastRealTime = Time.realtimeSinceStartup;
		t.completeTarget = completeTarget;
		t.completeMessage = completeMessage;
		return t;
	}

	void Update()
	{
		float step = realTime ? Time.realtimeSinceStartup - lastRealTime : Time.deltaTime;
		lastRealTime = Time.realtimeSinceStartup;
		if (delay > 0f)
		{
			delay -= step;
			return;
		}
		elapsed += step;
		// Progress is linear here, whereas iTween eases its tweens by default with an out-expo
		// curve.
		float p = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		Apply(p);
		if (p >= 1f)
		{
			Destroy(this);
			if (completeTarget && completeMessage != null)
			{
				completeTarget.SendMessage(completeMessage);
			}
		}
	}

	void Apply(float p)
	{
		switch (kind)
		{
		case Kind.Scale:
			transform.localScale = Vector3.Lerp(from, to, p);
			break;
		case Kind.Move:
			if (local)
			{
				transform.localPosition = Vector3.Lerp(from, to, p);
			}
			else
			{
				transform.position = Vector3.Lerp(from, to, p);
			}
			break;
		default:
			transform.localScale = from + to * (Mathf.Sin(p * Mathf.PI) * (1f - p));
			break;
		}
	}
}
