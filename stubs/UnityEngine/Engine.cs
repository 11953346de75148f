// Stand-in for the Unity engine's player loop, which the game scripts never call but count on.
// Not Unity's API: it is what the host (example/ and tests/) calls to do the engine's part.
// It builds scenes from what the host registered, runs frames on game time that the host
// advances (no real time passes), calls Start and Update, steps coroutines, and writes what a
// player would see or hear, one short line each, to a writer the host can set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 0.05f;
		public static int frame;
		public static double time { get { return frame * (double)frameTime; } }

		public static TextWriter output = Console.Out;
		// Names of objects whose changes are not written (the host shows them its own way).
		public static HashSet<string> quiet = new HashSet<string>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static Action afterFrame;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static string pendingScene;

		class Routine { public MonoBehaviour owner; public IEnumerator steps; public double due; }
		static List<Routine> routines = new List<Routine>();

		// Lines of this frame in order: a change keeps its place and its first and last line.
		static List<string[]> lines = new List<string[]>();
		static Dictionary<(Object, string), string[]> changes = new Dictionary<(Object, string), string[]>();
		static string lastLine;
		static int repeats;

		public static void Reset()
		{
			foreach (GameObject go in objects.ToList())
				Object.Destroy(go);
			routines.Clear();
			lines.Clear();
			changes.Clear();
			quiet.Clear();
			scenes.Clear();
			afterFrame = null;
			pendingScene = null;
			frame = 0;
			lastLine = null;
			Random.queue.Clear();
			Application.openedURL = null;
			Application.quitting = false;
		}

		// Destroys every object not kept by DontDestroyOnLoad and builds the named scene.
		public static void Load(string scene)
		{
			foreach (GameObject go in objects.ToList())
				if (!go.keep) Object.Destroy(go);
			Event("== " + scene + " ==");
			scenes[scene]();
		}

		public static void Run(float seconds)
		{
			int end = frame + (int)Math.Round(seconds / frameTime);
			while (frame < end) Frame();
			Flush();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Frame()
		{
			frame++;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started) { b.started = true; b.Send("Start"); }
			foreach (MonoBehaviour b in Behaviours())
				b.Send("Update");
			foreach (Routine r in routines.ToList())
				if (r.due <= time + 1e-6) Step(r);
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				Load(scene);
			}
			foreach (string[] l in lines)
				if (l[0] != l[1]) Write(l[1]);
			lines.Clear();
			changes.Clear();
			if (afterFrame != null) afterFrame();
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			try {
				if (r.owner && r.steps.MoveNext()) {
					WaitForSeconds wait = r.steps.Current as WaitForSeconds;
					r.due = time + (wait != null ? wait.seconds : 0);
					return;
				}
			}
			catch (Exception e) {
				LogException(e);
			}
			routines.Remove(r);
		}

		// Something the player sees or hears happen, written at the end of the frame in order.
		public static void Event(string line)
		{
			lines.Add(new[] { null, line });
		}

		// A change of what is on screen: written at the end of the frame, once, if it still
		// differs from how the frame found it (a null first line is always written).
		internal static void Change(Object source, string what, string first, string last)
		{
			if (quiet.Contains(source.name)) return;
			string[] l;
			if (!changes.TryGetValue((source, what), out l)) {
				changes[(source, what)] = l = new[] { first, last };
				lines.Add(l);
			}
			l[1] = last;
		}

		// As Unity's console shows an exception: its type and message, then where it was thrown.
		public static void LogException(Exception e)
		{
			if (e is System.Reflection.TargetInvocationException) e = e.InnerException;
			var m = new StackTrace(e).GetFrames().Select(f => f.GetMethod()).FirstOrDefault(f => f.DeclaringType.Assembly != typeof(object).Assembly);
			Event(e.GetType().Name + ": " + e.Message + (m == null ? "" : "\n  at " + m.DeclaringType.Name + "." + m.Name + " ()"));
		}

		// Repeats of one line in a row are written once, with their count.
		static void Write(string line)
		{
			if (line == lastLine) { repeats++; return; }
			Flush();
			lastLine = line;
			repeats = 1;
		}

		public static void Flush()
		{
			if (lastLine != null)
				output.WriteLine(lastLine + (repeats > 1 ? " x" + repeats : ""));
			lastLine = null;
		}
	}
}
