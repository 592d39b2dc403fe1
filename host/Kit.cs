// Small helpers the scene builders use to make objects as an engine scene would hold them.
// Art is a blank placeholder: sprites and labels only hold their state.
using System;
using PathologicalGames;
using UnityEngine;
using Object = UnityEngine.Object;
using Trigger = DelayedAction.ActivationTrigger;

static class Kit
{
	// Both pools list them in this order: cPlayerAI and MenuScreen_HUD index one pool with the other's indices.
	public static readonly string[] PowerUps = { "Air Strike", "Bomb", "Time", "Double Size", "Extra Ink", "Ink Thief", "Speed", "Spray" };

	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, bool active = true) { return Obj(name, parent.transform, active); }

	public static T Add<T>(string name, Transform parent, bool active = true) where T : Component { return Obj(name, parent, active).AddComponent<T>(); }

	// The object at a path under parent, made where missing.
	public static Transform At(Transform parent, string path)
	{
		foreach (string part in path.Split('/')) parent = parent.Find(part) ?? Obj(part, parent).transform;
		return parent;
	}

	// A label or sprite at a path under parent ("a/b").
	public static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel l = At(parent, name).gameObject.AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	public static UISprite Sprite(string name, Transform parent, string sprite = "")
	{
		UISprite s = At(parent, name).gameObject.AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	// A clickable object: the UI camera sends it "OnClick", and UIButton runs the handlers.
	public static UIButton Button(string name, Transform parent, params EventDelegate.Callback[] onClick)
	{
		UIButton b = Sprite(name, parent).gameObject.AddComponent<UIButton>();
		foreach (EventDelegate.Callback c in onClick) if (c != null) b.onClick.Add(new EventDelegate(c));
		return b;
	}

	// An inactive screen with its panel.
	public static GameObject Screen(string name, Transform ui, bool active = false) { return Add<UIPanel>(name, ui, active).gameObject; }

	// A friend's row: avatar, name and score.
	public static GameObject Person(GameObject go, string score = "")
	{
		Sprite("Avatar", go.transform, "Player_Roller");
		Label("Name", go.transform);
		Label("score", go.transform, score);
		return go;
	}

	public static T Act<T>(GameObject go, Trigger trigger = Trigger.OnClick, float delay = 0f) where T : DelayedAction
	{
		T a = go.AddComponent<T>();
		a.Trigger = trigger;
		a.Delay = delay;
		return a;
	}

	// Switches objects on and off on its trigger, as the editor's activators do.
	public static UIButtonActivateEx Switch(GameObject go, Trigger trigger, float delay, Object[] activate, params Object[] deactivate)
	{
		UIButtonActivateEx a = Act<UIButtonActivateEx>(go, trigger, delay);
		a.Activate = activate ?? new Object[0];
		a.DeActivate = deactivate ?? new Object[0];
		a.Toogle = new Object[0];
		return a;
	}

	// A screen change: on click of its object, or (onClick false) when a script calls Execute; onOut runs when the out effect ends.
	public static ScreenTransition Go(Component on, GameObject from, GameObject to, bool onClick = true, params EventDelegate.Callback[] onOut) { return Go(on.gameObject, from, to, onClick, onOut); }
	public static ScreenTransition Go(GameObject on, GameObject from, GameObject to, bool onClick = true, params EventDelegate.Callback[] onOut)
	{
		ScreenTransition t = on.AddComponent<ScreenTransition>();
		t.Trigger = onClick ? Trigger.OnClick : Trigger.OnActivate;
		t.CurrentScreen = from;
		t.NextScreen = to;
		t.DisableCurrentScreen = from != null;
		t.OutEffectDeactivate = new GameObject[0];
		t.InEffectActivate = new GameObject[0];
		foreach (EventDelegate.Callback c in onOut) t.OutEffectOnFinish.Add(new EventDelegate(c));
		return t;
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
