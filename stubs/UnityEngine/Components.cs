// Stand-in for Unity's rendering, sound and application members that the game scripts call
// (MeshRenderer, Material, Texture, TextMesh, AudioSource, AudioClip, Application,
// WaitForSeconds, HideInInspector). Nothing is drawn or heard: texts and sounds are written as
// lines, and a scene load, an opened URL or a quit is recorded for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class AudioClip : Object { }

	public class Material
	{
		Dictionary<int, Texture> textures = new Dictionary<int, Texture>();

		public Material() { }

		public Material(Material source)
		{
			textures = new Dictionary<int, Texture>(source.textures);
		}

		public void SetTexture(int nameID, Texture value)
		{
			textures[nameID] = value;
		}

		public Texture GetTexture(int nameID)
		{
			Texture t;
			return textures.TryGetValue(nameID, out t) ? t : null;
		}
	}

	public class MeshRenderer : Component
	{
		public Material material = new Material();

		// Each copy gets its own material, as Unity's renderer.material does.
		internal override Component CopyTo(GameObject to)
		{
			MeshRenderer r = (MeshRenderer)base.CopyTo(to);
			r.material = new Material(material);
			return r;
		}
	}

	public class TextMesh : Component
	{
		string shown;

		public string text {
			get { return shown; }
			set { shown = value; Engine.Change(this, "text", null, name + ": " + (value ?? "").Replace("\n", " / ")); }
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Play()
		{
			if (clip) Engine.Event("♪ " + clip.name);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public static class Application
	{
		public static string openedURL;
		public static bool quitting;

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.pendingScene = name;
		}

		public static void Quit()
		{
			quitting = true;
			Engine.Event("(the game quits)");
		}

		public static void OpenURL(string url)
		{
			openedURL = url;
			Engine.Event("(browser opens " + url + ")");
		}
	}
}
