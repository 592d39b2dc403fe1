// Builds the objects of the battle scenes (US_Notebook, US_Palete, US_LCD, US_IPAD, CH_Bamboo, CH_Lake, CH_Parchment, CH_Temple):
// the main camera, cGame with its pools and prefabs, the paint map and its walls; the screens are in BattleScreens.cs.
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Trigger = DelayedAction.ActivationTrigger;

static partial class BattleScene
{
	/// <summary>
	/// Builds the whole battle scene in one pass: the camera, then cGame with its pools and
	/// prefabs, then the level, and last the screens. Screens comes last because it reads the
	/// finished cGame to wire buttons to its handlers, and it stores each screen in cGame's fields.
	/// </summary>
	public static void Build()
	{
		// The startup transform sits at (50, 160, -40) and looks 75 degrees down, above the south
		// edge of the floor whose center is (50, 0, 50). cCamera receives it as its start pose.
		Transform startup = Kit.Obj("CameraStartup").transform;
		startup.position = new Vector3(50, 160, -40);
		startup.rotation = Quaternion.Euler(75, 0, 0);
		GameObject cam = Kit.Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<cCamera>().StartupPosition = startup;

		GameObject root = Kit.Obj("Game");
		cGame g = Kit.Add<cGame>("cGame", root.transform);
		g.ParentPlayersObject = Kit.Obj("Players", root).transform;
		// Makes three sounds, MockingSound1 to MockingSound3, each with a 1.5 s clip and each a
		// child of the cGame object.
		g.MockingSounds = Enumerable.Range(1, 3).Select(i => Kit.Audio(Kit.Obj("MockingSound" + i, g.gameObject), 1.5f)).ToArray();
		Transform pools = Kit.Obj("Pools", root).transform;
		// Both pools are built from Kit.PowerUps in the same order, one prefab per name, so index
		// i names the same power-up in either pool.
		g.Pool_PowerUps = Kit.Pool("Pool_PowerUps", pools, Kit.PowerUps.Select(PowerUpPrefab).ToArray());
		g.Pool_Spawners = Kit.Pool("Pool_Spawners", pools, Kit.PowerUps.Select(SpawnerPrefab).ToArray());
		g.Pool_Misc = Kit.Pool("Pool_Misc", pools, Beam(), Gota(), AirStrikeBomb(), DropFollowPlayer(), ImpactEffect());
		g.Pool_Obstacles = Kit.Pool("Pool_Obstacles", pools, ObstaclePrefab("Obstacle_Eraser"), ObstaclePrefab("Obstacle_Ruler"));
		// Finds the Extra Ink prefab by its place in Kit.PowerUps: "Extra Ink" is fifth, index 4,
		// so this takes the fifth prefab pool's prefab. It relies on Kit.Pool adding prefab pools
		// in the order given.
		g.Prefab_PowerUp_ExtraInk = g.Pool_PowerUps._prefabPools[Array.IndexOf(Kit.PowerUps, "Extra Ink")].prefab.gameObject;
		g.Prefab_PlayerHuman = PlayerPrefab<cPlayerHuman>("PlayerHuman");
		g.Prefab_PlayerAI = PlayerPrefab<cPlayerAI>("PlayerAI");
		g.Prefab_PlayerRemote = PlayerPrefab<cPlayerRemote>("PlayerRemote");
		// Makes one brush prefab for each ePlayerMesh value from 0 up to but not including NONE,
		// so the array index equals the enum value.
		g.PlayerMeshesPrefabs = Enumerable.Range(0, (int)ePlayerMesh.NONE).Select(i => BrushPrefab((ePlayerMesh)i)).ToArray();

		// The 512x512 paint map covers the 100x100 floor; the walls are capsules under "Obstacles".
		GameObject level = Kit.Obj("Level");
		GameObject plane = Kit.Obj("PaintMap", level);
		plane.tag = "PaintMap";
		plane.transform.position = new Vector3(50, 0, 50);
		plane.transform.localScale = new Vector3(10, 1, 10);
		Mesh(plane, Color.white);
		Transform walls = Kit.Obj("Obstacles", level).transform;
		// Both walls lie along Z (see Wall) and are 30 long, centered at z 50, so each spans z 35
		// to 65; one stands at x 15 and the other at x 85.
		Wall(walls, "Wall1", new Vector3(15, 0, 50), 30);
		Wall(walls, "Wall2", new Vector3(85, 0, 50), 30);

		Screens(g);
	}

	/// <summary>
	/// Each player prefab gets its own hit sound and starts with an empty power-up slot array; T
	/// decides which player script it carries.
	/// </summary>
	static GameObject PlayerPrefab<T>(string name) where T : cPlayer
	{
		GameObject go = Kit.Prefab(name);
		T p = go.AddComponent<T>();
		p.AudioSource_Hit = Kit.Audio(go, 0.5f);
		p.PowerUpSlots = new int[0];
		return go;
	}

	// cPlayer and cPlayerHuman reach the brush's children: Mesh, BigBrush, DamageEffect, Direction/Target, Sockets_Speed.
	static GameObject BrushPrefab(ePlayerMesh mesh)
	{
		GameObject go = Kit.Prefab("Brush_" + mesh);
		go.AddComponent<PlayerColor>();
		Kit.Audio(go, 2f).loop = true;
		GameObject visual = Kit.Obj("Mesh", go);
		Mesh(visual, Color.white);
		Kit.Audio(visual, 20f).loop = true;
		Mesh(Kit.Obj("BigBrush", go), new Color(1, 1, 1, 0.5f));
		Kit.Sprite("DamageEffect", go.transform, "Stars").gameObject.SetActive(false);
		UISprite dir = Kit.Sprite("Direction", go.transform, "Arrow");
		dir.gameObject.AddComponent<UsePlayerColor>();
		Kit.Sprite("Target", dir.transform, "Target");
		Transform sockets = Kit.Obj("Sockets_Speed", go).transform;
		// Places two speed sockets behind the brush: i 0 gives x -1 and i 1 gives x 1, both at y
		// 0.5 and z -1.
		for (int i = 0; i < 2; i++) Kit.Obj("Socket" + (i + 1), sockets).transform.localPosition = new Vector3(i * 2 - 1, 0.5f, -1);
		return go;
	}

	static Transform PowerUpPrefab(string name)
	{
		GameObject go = Kit.Prefab(name);
		cPowerUp p;
		switch (name)
		{
			case "Air Strike": p = go.AddComponent<cPowerUp_AirStrike>(); break;
			case "Bomb": p = go.AddComponent<cPowerUp_Bomb>(); break;
			// The clock power-up carries a Wave sprite that starts inactive.
			case "Time": p = go.AddComponent<cPowerUp_Clock>(); Kit.Sprite("Wave", go.transform, "Wave").gameObject.SetActive(false); break;
			case "Double Size": p = go.AddComponent<cPowerUp_DoubleSize>(); break;
			case "Extra Ink": p = go.AddComponent<cPowerUp_ExtraInk>(); Kit.Sprite("Visual", go.transform, "InkBottle"); break;
			case "Ink Thief": p = go.AddComponent<cPowerUp_InkThief>(); break;
			case "Speed":
				p = go.AddComponent<cPowerUp_Speed>();
				for (int i = 1; i <= 2; i++) Mesh(Kit.Obj("Flame" + i, go, false), Color.white);
				break;
			// Any name not listed above gets the spray script; among Kit.PowerUps that is only
			// "Spray".
			default: p = go.AddComponent<cPowerUp_Spray>(); break;
		}
		p.DisplayName = name;
		// Every power-up gets an audio source, but only the Extra Ink script is handed it as its
		// picked sound.
		AudioSource audio = Kit.Audio(go, 1f);
		if (p is cPowerUp_ExtraInk) ((cPowerUp_ExtraInk)p).AudioSource_Picked = audio;
		return go.transform;
	}

	// Named "PowerUpSpawner_<power-up>": cPowerUpSpawner reads the power-up's name from its copy's name.
	static Transform SpawnerPrefab(string name)
	{
		GameObject go = Kit.Prefab("PowerUpSpawner_" + name);
		// The spawner plays its "Picked" clip, one of the two clips added below.
		go.AddComponent<cPowerUpSpawner>().PickedAnimation = "Picked";
		Kit.Audio(go, 1f);
		Kit.Animation(go, Kit.Clip("Appear", 0.5f), Kit.Clip("Picked", 0.3f));
		go.AddComponent<ConstraintToFloor>();
		UISprite icon = Kit.Sprite("Icon", go.transform, "PowerUp " + name);
		icon.gameObject.AddComponent<BillBoard>();
		// The icon floats 2 units above the spawner and turns to face the camera.
		icon.transform.localPosition = new Vector3(0, 2, 0);
		Kit.Sprite("Shadow", go.transform, "Shadow").gameObject.AddComponent<BobShadow>();
		GameObject glow = Kit.Sprite("Glow", go.transform, "Glow").gameObject;
		glow.AddComponent<Spin>();
		Kit.Audio(glow, 1f);
		return go.transform;
	}

	static Transform Beam()
	{
		GameObject go = Kit.Prefab("Beam");
		go.AddComponent<UISprite>().spriteName = "Beam";
		DeSpawnAfter(go, 1f);
		return go.transform;
	}

	static Transform Gota()
	{
		GameObject go = Kit.Prefab("Gota");
		go.AddComponent<UISprite>().spriteName = "Drop";
		go.AddComponent<SmallPaintDrop>();
		return go.transform;
	}

	static Transform AirStrikeBomb()
	{
		GameObject go = Kit.Prefab("AirStrikeBomb");
		// The damage runs 0.6 s after each enable, before the copy despawns at 1.5 s.
		Kit.Act<AreaDamage>(go, Trigger.OnEnable, 0.6f).IgnoreTimeScale = false;
		DeSpawnAfter(go, 1.5f);
		Kit.Sprite("ExpansionWave", go.transform, "Wave");
		Mesh(Kit.Obj("Mesh", go), Color.white);
		return go.transform;
	}

	static Transform DropFollowPlayer()
	{
		GameObject go = Kit.Prefab("DropFollowPlayer");
		go.AddComponent<UISprite>().spriteName = "Drop";
		go.AddComponent<InkBallFollowingPlayer>();
		Kit.Audio(go, 0.5f);
		return go.transform;
	}

	static Transform ImpactEffect()
	{
		GameObject go = Kit.Prefab("Impact_Effect");
		Kit.Animation(go, Kit.Clip("Impact", 1f));
		Kit.Label("Label", go.transform);
		DeSpawnAfter(go, 1f);
		return go.transform;
	}

	static Transform ObstaclePrefab(string name)
	{
		GameObject go = Kit.Prefab(name);
		Obstacle o = go.AddComponent<Obstacle>();
		// The entrance and exit lists hold one clip each. The same clips go on the Model's
		// Animation, where Enter, listed first, becomes its default clip.
		o.AnimsEntrance = new[] { Kit.Clip("Enter", 6f) };
		o.AnimsExit = new[] { Kit.Clip("Exit", 1f) };
		GameObject model = Kit.Obj("Model", go);
		Kit.Animation(model, o.AnimsEntrance[0], o.AnimsExit[0]);
		Mesh(model, new Color(0.5f, 0.5f, 0.5f));
		CapsuleCollider c = model.AddComponent<CapsuleCollider>();
		// Direction 2 is the Z axis, so this is a capsule 12 long with a radius of 3, lying along
		// Z.
		c.direction = 2;
		c.radius = 3;
		c.height = 12;
		return go.transform;
	}

	static void Wall(Transform parent, string name, Vector3 position, float length)
	{
		GameObject w = Kit.Obj(name, parent);
		w.transform.position = position;
		CapsuleCollider c = w.AddComponent<CapsuleCollider>();
		// Lies along Z like the obstacles: length sets the height, and the radius is 2.
		c.direction = 2;
		c.radius = 2;
		c.height = length;
	}

	static Renderer Mesh(GameObject go, Color color)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		// Each call makes a fresh material named after the object, so changing one object's color
		// leaves the others alone.
		r.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = go.name, color = color };
		return r;
	}

	// Pool copies despawn themselves from their parent pool.
	static void DeSpawnAfter(GameObject go, float seconds)
	{
		// The despawn fires the given number of seconds after each enable, which is after each
		// spawn of a pool copy.
		DelayedDeSpawn d = Kit.Act<DelayedDeSpawn>(go, Trigger.OnEnable, seconds);
		d.IgnoreTimeScale = false;
		d.ObjectsToDeSpawn = new Transform[0];
	}
}
