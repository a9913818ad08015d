// Small helpers the scene builders share: blank placeholder objects, menus and clip events.
using UnityEngine;

static class Build
{
	// A blank object under parent (or at the root), optionally tagged and inactive.
	public static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		if (tag != null)
			go.tag = tag;
		if (!active)
			go.SetActive(false);
		return go;
	}

	// An object carrying component T.
	public static T Obj<T>(string name, Transform parent = null, bool active = true, string tag = null) where T : Component
	{
		return Obj(name, parent, active, tag).AddComponent<T>();
	}

	// A menu panel: Menu (with its RectTransform, CanvasGroup and Animator) whose close clip hides it, as the
	// menus' closing animations do with their ResetObject event.
	public static GameObject Menu(string name, Transform parent, bool active = false)
	{
		GameObject go = Obj(name, parent, active);
		go.AddComponent<Menu>();
		Event(go, "IsOpen=false", 0.5f, "ResetObject");
		return go;
	}

	// A clip event on the object's animator (added if missing).
	public static void Event(GameObject go, string state, float time, string method, string arg = null)
	{
		Animator a = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
		StandIn.AddClipEvent(a, state, time, method, arg);
	}
}
