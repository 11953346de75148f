// Stand-in for Unity's animation (Animator, Animation, AnimationClip, AnimationCurve, Keyframe).
// Animator keeps its bools and triggers; legacy clips are kept and their play time counted, but
// nothing moves: no clip is played out.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Component
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		List<string> triggers = new List<string>();

		public Vector3 rootPosition { get; set; }

		public void SetBool(string name, bool value)
		{
			string shown = gameObject.name + ": " + name + " ";
			Engine.Change(this, name, shown + (GetBool(name) ? "on" : "off"), shown + (value ? "on" : "off"));
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}

		/// <summary>
		/// Only records the name in this stub; no transition or state change follows, unlike Unity.
		/// </summary>
		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}

		internal override Component CopyTo(GameObject to)
		{
			Animator a = (Animator)base.CopyTo(to);
			a.bools = new Dictionary<string, bool>(bools);
			a.triggers = new List<string>(triggers);
			return a;
		}
	}

	public class Animation : Component
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string playing;
		double playedAt;

		public void AddClip(AnimationClip clip, string newName)
		{
			clips[newName] = clip;
		}

		public void Play(string animation)
		{
			playing = animation;
			playedAt = Engine.time;
		}

		// True for the clip last played until its length of game time has passed.
		public bool IsPlaying(string name)
		{
			return playing == name && Engine.time <= playedAt + clips[name].length;
		}

		internal override Component CopyTo(GameObject to)
		{
			Animation a = (Animation)base.CopyTo(to);
			a.clips = new Dictionary<string, AnimationClip>(clips);
			return a;
		}
	}

	public class AnimationClip : Object
	{
		public bool legacy;
		List<AnimationCurve> curves = new List<AnimationCurve>();

		public float length { get { return curves.SelectMany(c => c.keys).Select(k => k.time).DefaultIfEmpty(0).Max(); } }

		/// <summary>
		/// The path, type and property are ignored here; the curve only adds its key times to
		/// length.
		/// </summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add(curve);
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		/// <summary>
		/// Unlike Unity's, which eases in and out, this returns a straight linear curve between the
		/// two keys.
		/// </summary>
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return Linear(timeStart, valueStart, timeEnd, valueEnd);
		}
	}

	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value)
		{
			this.time = time; this.value = value;
		}
	}
}
