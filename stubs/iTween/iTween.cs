// Stand-in for iTween (the tweening library): ValueTo tweens a float from "from" to "to" over "time" after "delay",
// sending "onupdate"(value) each frame and "oncomplete"("oncompleteparams") at the end, as a component advancing in Update.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuad, easeInOutQuint, easeOutElastic }

	float from, to, time, delay, elapsed;
	EaseType easeType;
	string onupdate, oncomplete;
	object oncompleteparams;
	bool done;

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = Number(args["from"]);
		tween.to = Number(args["to"]);
		// A missing "time" or "easetype" gives 0 and linear here, so such a tween finishes on its
		// first update. iTween instead falls back to its defaults of one second and easeOutExpo.
		tween.time = Number(args["time"]);
		tween.delay = Number(args["delay"]);
		tween.easeType = Ease(args["easetype"]);
		tween.onupdate = args["onupdate"] as string;
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompleteparams = args["oncompleteparams"];
	}

	static float Number(object value) { return value == null ? 0f : Convert.ToSingle(value); }

	static EaseType Ease(object value)
	{
		if (value is EaseType e) return e;
		EaseType parsed;
		return value is string s && Enum.TryParse(s, out parsed) ? parsed : EaseType.linear;
	}

	void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		float run = elapsed - delay;
		if (run < 0f) return;
		if (time > 0f && run < time)
		{
			Send(onupdate, Value(run / time));
			return;
		}
		done = true;
		Send(onupdate, to);
		Send(oncomplete, oncompleteparams);
		Destroy(this);
	}

	void Send(string method, object value)
	{
		if (!string.IsNullOrEmpty(method)) gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	float Value(float t)
	{
		float change = to - from;
		switch (easeType)
		{
			case EaseType.easeInOutQuad:
				t *= 2f;
				if (t < 1f) return change / 2f * t * t + from;
				t -= 1f;
				return -change / 2f * (t * (t - 2f) - 1f) + from;
			case EaseType.easeInOutQuint:
				t *= 2f;
				if (t < 1f) return change / 2f * t * t * t * t * t + from;
				t -= 2f;
				return change / 2f * (t * t * t * t * t + 2f) + from;
			case EaseType.easeOutElastic:
				if (t == 0f || change == 0f) return from;
				float p = 0.3f, s = p / 4f;
				return change * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - s) * (2f * Mathf.PI) / p) + change + from;
			default:
				return from + change * t;
		}
	}
}
