// Stand-in for the iTween tweening library: Hash builds the argument table (keys case-
// insensitive); MoveTo ("position") and ScaleTo ("scale") move or scale a transform over "time"
// (or from "speed"), after "delay", in local or world space ("islocal"; scale is always local),
// then send "oncomplete" (with "oncompleteparams") to "oncompletetarget" or to the tweened
// object. EngineLoop.RunFrame advances them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum EaseType
	{
		linear,
		easeOutExpo
	}

	class Tween
	{
		public GameObject target;
		public string kind;
		public Hashtable args;
		public Vector3 from, to;
		public bool isLocal;
		public float delay, time, elapsed;
		public EaseType ease;
		public bool started;
	}

	static List<Tween> tweens = new List<Tween>();

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Add(target, "move", args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Add(target, "scale", args);
	}

	// A new tween replaces one of the same kind already running on the object.
	static void Add(GameObject target, string kind, Hashtable args)
	{
		tweens.RemoveAll(t => ReferenceEquals(t.target, target) && t.kind == kind);
		Tween tw = new Tween();
		tw.target = target;
		tw.kind = kind;
		tw.args = args;
		tw.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tw.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tw.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tw.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tweens.Add(tw);
	}

	static Vector3 Current(Tween tw)
	{
		Transform t = tw.target.transform;
		if (tw.kind == "scale")
			return t.localScale;
		return tw.isLocal ? t.localPosition : t.position;
	}

	static void Apply(Tween tw, Vector3 v)
	{
		Transform t = tw.target.transform;
		if (tw.kind == "scale")
			t.localScale = v;
		else if (tw.isLocal)
			t.localPosition = v;
		else
			t.position = v;
	}

	// Starting values are read when the delay has passed, as iTween does.
	static void Begin(Tween tw)
	{
		tw.started = true;
		tw.from = Current(tw);
		Hashtable a = tw.args;
		tw.to = (Vector3)a[tw.kind == "move" ? "position" : "scale"];
		if (a.ContainsKey("speed"))
			tw.time = Vector3.Distance(tw.from, tw.to) / Convert.ToSingle(a["speed"]);
	}

	static float Eased(EaseType e, float p)
	{
		if (e == EaseType.easeOutExpo)
			return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
		return p;
	}

	internal static void Advance()
	{
		foreach (Tween tw in tweens.ToArray())
		{
			if (!tweens.Contains(tw))
				continue;
			if (tw.target == null)
			{
				tweens.Remove(tw);
				continue;
			}
			tw.elapsed += Time.deltaTime;
			if (tw.elapsed < tw.delay)
				continue;
			if (!tw.started)
				Begin(tw);
			float p = tw.time > 0f ? (tw.elapsed - tw.delay) / tw.time : 1f;
			if (p < 1f)
			{
				Apply(tw, tw.from + (tw.to - tw.from) * Eased(tw.ease, p));
				continue;
			}
			Apply(tw, tw.to);
			tweens.Remove(tw);
			try
			{
				Complete(tw);
			}
			catch (Exception e)
			{
				EngineLoop.Report(e);
			}
		}
	}

	static void Complete(Tween tw)
	{
		Hashtable a = tw.args;
		if (!a.ContainsKey("oncomplete"))
			return;
		GameObject receiver = a.ContainsKey("oncompletetarget") ? (GameObject)a["oncompletetarget"] : tw.target;
		if (receiver == null)
			return;
		if (a.ContainsKey("oncompleteparams"))
			receiver.SendMessage((string)a["oncomplete"], a["oncompleteparams"]);
		else
			receiver.SendMessage((string)a["oncomplete"]);
	}

	internal static void Clear()
	{
		tweens.Clear();
	}
}
