// Stand-in for Unity's sprites and animation: Sprite, SpriteRenderer, Animator (remembers its
// parameters; no clips are played) and the legacy Animation component.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Sprite : Object { }

	public sealed class SpriteRenderer : Component
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool enabled { get; set; } = true;
	}

	public sealed class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		HashSet<string> triggers = new HashSet<string>();
		public float speed { get; set; } = 1f;
		public void SetBool(string name, bool value) { bools[name] = value; }
		public void SetTrigger(string name) { triggers.Add(name); }
		internal override void Cloned() { bools = new Dictionary<string, bool>(bools); triggers = new HashSet<string>(triggers); }
	}

	public sealed class Animation : Behaviour { }
}
