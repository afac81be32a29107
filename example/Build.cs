/*
 * Helpers that assemble scene objects in code. Go creates a named GameObject, optionally parents
 * it with its local position reset to zero and its scale to one, and then sets its active state.
 * Add, Child, Label and Sprite build on Go to attach NGUI and other components. Set writes a field
 * by reflection: it searches public and non-public, instance and static fields on the runtime type
 * and then on each base type in turn, and throws MissingFieldException when none matches.
 */
using System.Reflection;
using UnityEngine;

static class Build
{
	public static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// Assigning transform.parent keeps the world position, so local position and scale are
			// reset afterwards to put the child at its parent's origin at unit scale.
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Add<T>(Go(name, parent));
	}

	public static UILabel Label(GameObject parent, string name, string text = "")
	{
		UILabel label = Child<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(GameObject parent, string name, string spriteName = "")
	{
		UISprite sprite = Child<UISprite>(parent, name);
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static void Set(object target, string field, object value)
	{
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			// DeclaredOnly is applied at each level, so a private field declared on a base class
			// is still found as the loop climbs from the runtime type towards object.
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				f.SetValue(target, value);
				return;
			}
		}
		throw new System.MissingFieldException(target.GetType().Name, field);
	}
}
