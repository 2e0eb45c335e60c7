// Stand-in for the iTween tweening library: Hash builds the argument table (keys case-
// insensitive); MoveTo/ScaleTo/... move or scale a transform over "time" (or from "speed"), after
// "delay", in local or world space ("islocal"), then send "oncomplete" (with "oncompleteparams")
// to "oncompletetarget" or to the tweened object. EngineLoop.RunFrame advances them.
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

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Add(target, "moveby", args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Add(target, "scale", args);
	}

	// Stops every tween on the object, without their oncomplete.
	public static void Stop(GameObject target)
	{
		tweens.RemoveAll(t => ReferenceEquals(t.target, target));
	}

	public static void Stop()
	{
		tweens.Clear();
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
		tw.ease = args.ContainsKey("easetype") ? Ease(args["easetype"]) : EaseType.easeOutExpo;
		tweens.Add(tw);
	}

	static EaseType Ease(object o)
	{
		if (o is string)
			return (EaseType)Enum.Parse(typeof(EaseType), (string)o, true);
		return (EaseType)o;
	}

	// The end value: a Vector3 (or a Transform's) under the main key, else the current value with
	// any of "x", "y", "z" replaced.
	static Vector3 Target(Hashtable args, string key, Vector3 current, Vector3 fromTransform)
	{
		if (args.ContainsKey(key))
			return args[key] is Transform ? fromTransform : (Vector3)args[key];
		Vector3 v = current;
		if (args.ContainsKey("x"))
			v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y"))
			v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z"))
			v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	static Vector3 Current(Tween tw)
	{
		Transform t = tw.target.transform;
		if (tw.kind == "scale")
			return t.localScale;
		return tw.isLocal || tw.kind == "moveby" ? t.localPosition : t.position;
	}

	static void Apply(Tween tw, Vector3 v)
	{
		Transform t = tw.target.transform;
		if (tw.kind == "scale")
			t.localScale = v;
		else if (tw.isLocal || tw.kind == "moveby")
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
		if (tw.kind == "move")
		{
			Transform other = a["position"] as Transform;
			tw.to = Target(a, "position", tw.from, other == null ? Vector3.zero : (tw.isLocal ? other.localPosition : other.position));
		}
		else if (tw.kind == "moveby")
			tw.to = tw.from + Target(a, "amount", Vector3.zero, Vector3.zero);
		else
		{
			Transform other = a["scale"] as Transform;
			tw.to = Target(a, "scale", tw.from, other == null ? Vector3.one : other.localScale);
		}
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
