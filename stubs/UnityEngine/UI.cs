// Stand-in for Unity's UI (UnityEngine.UI Text, Button, Slider, InputField) and the
// UnityEvents that wire them to the scripts. Nothing is drawn: texts are written as lines.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		List<Action> calls = new List<Action>();

		public void AddListener(Action call) { calls.Add(call); }

		// An exception in a listener is logged and the game goes on.
		public void Invoke()
		{
			foreach (Action call in calls)
				try { call(); } catch (Exception e) { Engine.LogException(e); }
		}
	}

	public class UnityEvent<T0>
	{
		List<Action<T0>> calls = new List<Action<T0>>();

		public void AddListener(Action<T0> call) { calls.Add(call); }

		public void Invoke(T0 arg)
		{
			foreach (Action<T0> call in calls)
				try { call(arg); } catch (Exception e) { Engine.LogException(e); }
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		string shown;

		public string text {
			get { return shown; }
			set { shown = value; Engine.Change(this, "text", null, name + ": " + (value ?? "").Replace("\n", " / ")); }
		}
	}

	public class InputField : Text { }

	public class Button : Component
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}

	public class Slider : Component
	{
		float max = 1;
		float current;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();

		// A lower max clamps the value, as Unity's slider does.
		public float maxValue {
			get { return max; }
			set { max = value; this.value = current; }
		}

		// Clamped between 0 and maxValue; a change calls the listeners.
		public float value {
			get { return current; }
			set {
				float v = Math.Min(Math.Max(value, 0), max);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
