// Stand-in for the Unity 4 engine's built-in components and assets. Physics, rendering and sound are
// not rebuilt: these hold the values that the scripts set and read, and sounds are written to the log.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>localPosition is relative to the parent's position; rotation does not move children.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localEulerAngles = localEulerAngles + new Vector3(xAngle, yAngle, zAngle);
		}
	}

	public enum RigidbodyConstraints { None }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public RigidbodyConstraints constraints;
		public bool isKinematic, useGravity = true;
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force, relativeTorque;
	}

	/// <summary>For picking, a unit cube around its object's position.</summary>
	public class Collider : Component { }

	public class Renderer : Component
	{
		Material own;
		public Material material { get { return own ?? (own = new Material()); } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 offset; offsets.TryGetValue(propertyName, out offset); return offset; }
	}

	/// <summary>Screen points are world units: a ray starts at the point, at the camera's z, and looks along +z.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5;
		public bool isOrthoGraphic;

		public static Camera main
		{
			get { return FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0, 0, 1));
		}
	}

	public class Animation : Behaviour
	{
		public void Play(string animation) { Debug.Log("Animation " + animation + " on " + name); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void Play() { Debug.Log(enabled ? "Play " + name : "Can not play a disabled audio source"); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Debug.Log(enabled ? "PlayOneShot " + clip.name : "Can not play a disabled audio source"); }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		/// <summary>A texture from downloaded image bytes; the size is read from a PNG header.</summary>
		internal Texture2D(byte[] image)
		{
			if (image.Length >= 24)
			{
				width = BinaryPrimitives.ReadInt32BigEndian(image.AsSpan(16));
				height = BinaryPrimitives.ReadInt32BigEndian(image.AsSpan(20));
			}
		}
	}

	public class Mesh : Object { }
}
