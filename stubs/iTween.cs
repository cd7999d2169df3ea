// Stand-in for iTween (outside code): the calls the game makes. ScaleTo really scales the object
// over "time" seconds, linearly, and with "looptype" "pingpong" goes back and forth until Stop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from;
	Vector3 to;
	float time;
	float elapsed;
	bool pingPong;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.localScale;
		tween.to = (Vector3)args["scale"];
		tween.time = Convert.ToSingle(args["time"]);
		tween.pingPong = "pingpong".Equals(args["looptype"]);
	}

	public static void Stop(GameObject target)
	{
		iTween tween;
		while ((tween = target.GetComponent<iTween>()) != null)
		{
			Destroy(tween);
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = elapsed / time;
		if (pingPong)
		{
			t = t % 2 > 1 ? 2 - t % 2 : t % 2;
		}
		else if (t >= 1)
		{
			t = 1;
			Destroy(this);
		}
		transform.localScale = from + (to - from) * t;
	}
}
