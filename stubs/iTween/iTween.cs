// Stand-in for the tween library (iTween): no animation, the end value is set at once.
using System.Collections;
using UnityEngine;

public class iTween
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// Uses "position" (a Vector3) and "islocal"; "time" is ignored.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 p = (Vector3)args["position"];
		if (args.ContainsKey("islocal") && (bool)args["islocal"]) target.transform.localPosition = p;
		else target.transform.position = p;
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		target.transform.localScale = scale;
	}
}
