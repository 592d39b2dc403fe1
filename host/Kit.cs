// Small helpers the scene builders use to make objects as an engine scene would hold them.
// Art is a blank placeholder: sprites and labels only hold their state.
using System;
using PathologicalGames;
using UnityEngine;

static class Kit
{
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, bool active = true) { return Obj(name, parent.transform, active); }

	public static T Add<T>(string name, Transform parent, bool active = true) where T : Component { return Obj(name, parent, active).AddComponent<T>(); }

	public static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	public static UISprite Sprite(string name, Transform parent, string sprite = "")
	{
		UISprite s = Add<UISprite>(name, parent);
		s.spriteName = sprite;
		return s;
	}

	// A clickable object: the UI camera sends it "OnClick", and UIButton runs the handler.
	public static UIButton Button(string name, Transform parent, EventDelegate.Callback onClick = null)
	{
		UIButton b = Sprite(name, parent).gameObject.AddComponent<UIButton>();
		if (onClick != null) b.onClick.Add(new EventDelegate(onClick));
		return b;
	}

	// Prefabs are templates under an inactive holder, so their scripts never run; their copies wake.
	static GameObject holder;
	public static GameObject Prefab(string name)
	{
		if (holder == null) holder = Obj("Prefabs", (Transform)null, false);
		return Obj(name, holder.transform);
	}

	public static AnimationClip Clip(string name, float length) { return new AnimationClip { name = name, length = length }; }

	public static Animation Animation(GameObject go, params AnimationClip[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		a.playAutomatically = false;
		a.clip = clips.Length > 0 ? clips[0] : null;
		a.clips.AddRange(clips);
		return a;
	}

	public static AudioSource Audio(GameObject go, float length = 1f)
	{
		AudioSource s = go.AddComponent<AudioSource>();
		s.clip = new AudioClip { name = go.name, length = length };
		return s;
	}

	public static SpawnPool Pool(string name, Transform parent, params Transform[] prefabs)
	{
		SpawnPool pool = Add<SpawnPool>(name, parent);
		foreach (Transform p in prefabs) pool._prefabPools.Add(new PrefabPool(pool, p) { preloadAmount = 1 });
		return pool;
	}
}
