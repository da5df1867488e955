// Stand-in for UnityEngine's built-in components and assets (GUITexture, TextMesh, AudioSource,
// Animation, Renderer, TrailRenderer, Light, Projector, Collider, CharacterController, Material,
// Texture, GUISkin, GUIStyle): plain state, and the box physics that CharacterController.Move needs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Material : Object { }
	public class GUISkin : Object { }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>pixelInset is in screen pixels, origin bottom-left.</summary>
	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color = Color.gray;
		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>A clip plays until it is stopped.</summary>
	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public int plays;
		public void Play() { isPlaying = true; plays++; }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { isPlaying = false; }
	}

	public class Animation : Behaviour
	{
		public string playing;
		public void Play(string clip) { playing = clip; }
		public void CrossFade(string clip) { playing = clip; }
		public void Stop() { playing = null; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
	}

	public class TrailRenderer : Renderer { }

	public class Light : Behaviour { }

	public class Projector : Behaviour
	{
		public float fieldOfView = 60;
	}

	/// <summary>A box: position ± lossy scale / 2, solid or a trigger.</summary>
	public class Collider : Component
	{
		public bool isTrigger;

		internal bool Overlaps(Transform other)
		{
			Vector3 a = transform.position, sa = transform.size, b = other.position, sb = other.size;
			return Math.Abs(a.x - b.x) * 2 < sa.x + sb.x && Math.Abs(a.y - b.y) * 2 < sa.y + sb.y && Math.Abs(a.z - b.z) * 2 < sa.z + sb.z;
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class CharacterController : Collider
	{
		public bool isGrounded;
		HashSet<Collider> inside = new HashSet<Collider>();

		/// <summary>
		/// Coming down onto the top of a solid box under the controller's centre, it stops there, is
		/// grounded and sends OnControllerColliderHit; entering or leaving a trigger box sends
		/// OnTriggerEnter / OnTriggerExit to both objects.
		/// </summary>
		public void Move(Vector3 motion)
		{
			Transform me = transform;
			Vector3 start = me.position, end = start + motion;
			float half = me.size.y / 2;
			Collider ground = null;
			float top = float.MinValue;
			isGrounded = false;
			List<Collider> colliders = Host.Colliders();
			foreach (Collider c in colliders)
			{
				if (c.isTrigger || motion.y >= 0 || c.gameObject == gameObject) continue;
				Vector3 p = c.transform.position, s = c.transform.size;
				float cTop = p.y + s.y / 2;
				if (Math.Abs(end.x - p.x) * 2 > s.x || Math.Abs(end.z - p.z) * 2 > s.z) continue;
				if (start.y - half >= cTop - 1e-4f && end.y - half < cTop && cTop > top) { ground = c; top = cTop; }
			}
			if (ground != null)
			{
				end.y = top + half;
				isGrounded = true;
			}
			me.position = end;
			if (ground != null)
				Host.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = ground });
			foreach (Collider c in colliders)
			{
				if (!c.isTrigger || c.gameObject == gameObject) continue;
				bool now = c.Overlaps(me);
				if (now == inside.Contains(c)) continue;
				string message = now ? "OnTriggerEnter" : "OnTriggerExit";
				if (now) inside.Add(c); else inside.Remove(c);
				Host.Send(gameObject, message, c);
				Host.Send(c.gameObject, message, this);
			}
		}

		internal override Component Copy()
		{
			CharacterController c = (CharacterController)base.Copy();
			c.inside = new HashSet<Collider>();
			return c;
		}
	}
}
