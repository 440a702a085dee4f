// Stand-in for iTween (Bob Berkebile, pixelplacement): MoveTo along a "path" in world space. The tween is a component
// added to the target; after "delay" it moves from where the object then is through the path points (straight
// segments, eased by "easeType" over "time" seconds), then removes itself. loopType is ignored.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3[] path;
	float time = 1f;
	float delay;
	string easeType = "easeOutExpo";
	float elapsed;
	Vector3[] points;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.path = (Vector3[])args["path"];
		if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
		if (args.Contains("easeType")) tween.easeType = (string)args["easeType"];
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (points == null)
		{
			points = new Vector3[path.Length + 1];
			points[0] = transform.position;
			path.CopyTo(points, 1);
		}

		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		transform.position = PointAt(Ease(t));
		if (t >= 1f) Destroy(this);
	}

	// the point at fraction f of the path's length
	Vector3 PointAt(float f)
	{
		float total = 0f;
		for (int i = 1; i < points.Length; i++) total += (points[i] - points[i - 1]).magnitude;
		float left = f * total;
		for (int i = 1; i < points.Length; i++)
		{
			float seg = (points[i] - points[i - 1]).magnitude;
			if (left <= seg && seg > 0f) return Vector3.Lerp(points[i - 1], points[i], left / seg);
			left -= seg;
		}
		return points[points.Length - 1];
	}

	float Ease(float t)
	{
		switch (easeType)
		{
		case "easeInQuad":
			return t * t;
		case "easeOutQuad":
			return t * (2f - t);
		case "easeInOutQuad":
			return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		case "easeOutQuint":
			return 1f - Mathf.Pow(1f - t, 5f);
		case "easeOutExpo":
			return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		default:
			return t;
		}
	}
}
