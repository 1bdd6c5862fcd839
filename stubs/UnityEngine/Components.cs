// Stand-in for the Unity engine's built-in components and assets: Camera, Light, ParticleSystem, Animator, colliders, renderers, materials.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed partial class SerializeField : Attribute {}

	public enum LightShadows { None, Hard, Soft }

	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return Activator.CreateInstance<T>(); }
	}

	public partial class Camera : Behaviour {}

	public partial class Light : Behaviour
	{
		public LightShadows shadows = LightShadows.Soft;
	}

	public partial class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		private bool _isPlaying;
		public bool isPlaying { get { return _isPlaying; } }
		/// <summary>
		/// Play and Stop only flip the flag that isPlaying reads; no particles are emitted or
		/// simulated, unlike Unity.
		/// </summary>
		public void Play() { _isPlaying = true; }
		public void Stop() { _isPlaying = false; }
	}

	public partial class Animator : Behaviour
	{
		public List<string> triggers = new List<string>();
		/// <summary>
		/// Names only pile up in this public list, with no parameter lookup or state machine,
		/// unlike Unity, which sets the named trigger parameter.
		/// </summary>
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public partial class Collider : Component {}

	public partial class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public partial class Renderer : Component
	{
		public Material sharedMaterial;
		[NonSerialized] private MaterialPropertyBlock _block = new MaterialPropertyBlock();
		public void SetPropertyBlock(MaterialPropertyBlock block) { _block.CopyFrom(block); }
		public void GetPropertyBlock(MaterialPropertyBlock block) { block.CopyFrom(_block); }
	}

	public partial class MeshRenderer : Renderer {}

	public partial class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader with the given name, even one that does not exist, unlike
		/// Unity, which returns null then.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public partial class Material : Object
	{
		private Dictionary<string, float> _floats = new Dictionary<string, float>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public void SetFloat(string name, float value) { _floats[name] = value; }
		public float GetFloat(string name) { float v; return _floats.TryGetValue(name, out v) ? v : 0f; }
	}

	public sealed partial class MaterialPropertyBlock
	{
		private Dictionary<string, object> _values = new Dictionary<string, object>();
		public void SetFloat(string name, float value) { _values[name] = value; }
		public void SetColor(string name, Color value) { _values[name] = value; }
		public float GetFloat(string name) { object v; return _values.TryGetValue(name, out v) ? (float)v : 0f; }
		public Color GetColor(string name) { object v; return _values.TryGetValue(name, out v) ? (Color)v : Color.clear; }
		internal void CopyFrom(MaterialPropertyBlock other) { _values = new Dictionary<string, object>(other._values); }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public partial class UnityEvent
	{
		private List<UnityAction> _listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void RemoveListener(UnityAction call) { _listeners.Remove(call); }
		public void Invoke() { foreach (UnityAction call in _listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	public partial class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public partial class Image : Graphic
	{
		public Sprite sprite;
	}

	public partial class Text : Graphic
	{
		public string text = "";
	}

	public partial class Button : MonoBehaviour
	{
		public partial class ButtonClickedEvent : Events.UnityEvent {}
		[NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
