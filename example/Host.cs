using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Unity player's part: runs the frames and passes the player's taps in, one command a line.
/// </summary>
public static class Host
{
	public static void Start(int? seed)
	{
		Engine.Clear();
		if (seed.HasValue)
		{
			Random.InitState(seed.Value);
		}
		Scenes.Register();
		SceneManager.LoadScene("Scena");
		Engine.Frame();
	}

	/// <summary>
	/// One action line; false on quit.
	/// </summary>
	public static bool Command(string line)
	{
		string[] w = line.Trim().Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
		{
			return true;
		}
		string verb = w[0];
		int n;
		if (verb == "quit")
		{
			return false;
		}
		else if (verb == "wait" && w.Length == 2 && int.TryParse(w[1], out n))
		{
			for (int i = 0; i < n; i++)
			{
				Engine.Frame();
			}
		}
		else if (verb == "look" && w.Length == 1)
		{
			Look();
		}
		else if (verb == "click" && w.Length == 2)
		{
			GameObject go = Named(w[1]);
			if (go != null)
			{
				Send<IPointerClickHandler>(go, h => h.OnPointerClick(new PointerEventData()));
			}
		}
		else if ((verb == "down" || verb == "up") && w.Length == 2)
		{
			Press(w[1], verb == "down");
		}
		else if (verb == "drag" && w.Length == 3)
		{
			GameObject go = Named(w[1]), onto = Named(w[2]);
			if (go != null && onto != null)
			{
				PointerEventData data = new PointerEventData { pointerDrag = go };
				Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
				Input.mousePosition = onto.transform.position;
				Send<IDragHandler>(go, h => h.OnDrag(data));
				Send<IDropHandler>(onto, h => h.OnDrop(data));
				Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
			}
		}
		else
		{
			Say("Unknown command: " + line.Trim());
		}
		return true;
	}

	static void Say(string s)
	{
		Engine.Output.WriteLine(s);
	}

	/// <summary>
	/// The active object of that name (a copy made at run time answers to its plain name too); of
	/// several, the newest one the pointer can reach (a group that lets clicks through hides it).
	/// </summary>
	static GameObject Named(string name)
	{
		GameObject found = null;
		foreach (GameObject go in All())
		{
			if (go != null && go.activeInHierarchy && (go.name == name || go.name == name + "(Clone)"))
			{
				if (found == null || !Through(go))
				{
					found = go;
				}
			}
		}
		if (found == null)
		{
			Say("No active object named " + name);
		}
		return found;
	}

	static bool Through(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			CanvasGroup g = t.GetComponent<CanvasGroup>();
			if (g != null && !g.blocksRaycasts)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Every active object of the scene.
	/// </summary>
	static IEnumerable<GameObject> All()
	{
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
		{
			yield return t.gameObject;
		}
	}

	/// <summary>
	/// As Unity's event system: the first object up from the target that handles the event gets it,
	/// on each of its enabled handlers.
	/// </summary>
	static void Send<T>(GameObject go, System.Action<T> call) where T : IEventSystemHandler
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			List<T> handlers = new List<T>();
			foreach (T h in t.gameObject.GetComponents<T>())
			{
				if (!(h is Behaviour b) || b.isActiveAndEnabled)
				{
					handlers.Add(h);
				}
			}
			if (handlers.Count > 0)
			{
				foreach (T h in handlers)
				{
					Run(() => call(h));
				}
				return;
			}
		}
	}

	/// <summary>
	/// The Jump and Attack buttons' event triggers: pointer down and up call the player's handlers.
	/// </summary>
	static void Press(string name, bool down)
	{
		if (name != "Jump" && name != "Attack")
		{
			Say(name + " is not a button to hold (Jump, Attack)");
			return;
		}
		if (Named(name) == null)
		{
			return;
		}
		GameObject p = GameObject.FindGameObjectWithTag("Player");
		Hrac hrac = p != null ? p.GetComponent<Hrac>() : null;
		if (hrac == null)
		{
			Say("No player");
		}
		else if (name == "Jump")
		{
			Run(down ? (System.Action)hrac.JumpTrue : hrac.JumpFalse);
		}
		else
		{
			Run(down ? (System.Action)hrac.AttackTrue : hrac.AttackFalse);
		}
	}

	/// <summary>
	/// A script's handler; an exception is printed (as Unity logs it) and the game goes on.
	/// </summary>
	static void Run(System.Action call)
	{
		try
		{
			call();
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// What the screen shows: every active object with a text, an image or a sprite, unless a
	/// faded-out group hides it.
	/// </summary>
	static void Look()
	{
		foreach (GameObject go in All())
		{
			if (go == null || !go.activeInHierarchy || Hidden(go))
			{
				continue;
			}
			string what = null;
			Text text = go.GetComponent<Text>();
			Image image = go.GetComponent<Image>();
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			if (text != null && text.enabled && text.text != "")
			{
				what = "\"" + text.text.Replace("\n", " ") + "\"";
			}
			else if (image != null && image.enabled)
			{
				what = "sprite " + (image.sprite != null ? image.sprite.name : "none") + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture) : "");
			}
			else if (sr != null && sr.enabled && sr.sprite != null)
			{
				what = "sprite " + sr.sprite.name;
			}
			else if (go.GetComponent<Button>() != null)
			{
				what = "button";
			}
			if (what != null)
			{
				Vector3 p = go.transform.position;
				Say(go.name + " (" + p.x.ToString("F2", CultureInfo.InvariantCulture) + ", " + p.y.ToString("F2", CultureInfo.InvariantCulture) + "): " + what);
			}
		}
	}

	static bool Hidden(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			CanvasGroup g = t.GetComponent<CanvasGroup>();
			if (g != null && g.alpha <= 0)
			{
				return true;
			}
		}
		return false;
	}
}
