// The menu's screens for the Level_Menu builder: the campaign map and versus screen, the battle
// setup with its player, level, brush and modality parts, the store, friends, login and clash mob.
using System.Collections.Generic;
using UnityEngine;
using Trigger = DelayedAction.ActivationTrigger;

static partial class MenuScene
{
	/// <summary>
	/// Filled only by Level, in build order, so entry i is level i+1. Level reads its count to
	/// number the next level and reads the previous entry to link it. BuildCampaign clears it
	/// before adding levels; without that, a second build would number levels from 7 and link them
	/// to the old objects.
	/// </summary>
	static List<ManageCampaignLevel> levels = new List<ManageCampaignLevel>();

	/// <summary>
	/// Builds one player fragment for a battle descriptor; the leading comma lets fragments be
	/// appended straight after other fields. Speed is always USE_RADIUS. Example: Player(5,
	/// "AI_EASY", 1, "CPU", "SMALL") gives ",Player=(Radius=SMALL, Speed=USE_RADIUS, Color=5,
	/// AI=AI_EASY, Mesh=1, Name='CPU')".
	/// </summary>
	static string Player(int color, string ai, int mesh, string name, string radius = "NORMAL")
	{
		return string.Format(",Player=(Radius={0}, Speed=USE_RADIUS, Color={1}, AI={2}, Mesh={3}, Name='{4}')", radius, color, ai, mesh, name);
	}

	/// <summary>
	/// Order matters here: map.LevelsRoot must exist before the Level calls, because Level parents
	/// each level to it. Level 3 must exist before its reward screen is attached through levels[2].
	/// </summary>
	static void BuildCampaign()
	{
		// The map sits under this panel rather than directly under the campaign screen.
		Transform sliding = Kit.Obj("SlidingPanel", campaign.transform).transform;
		sliding.gameObject.AddComponent<UIPanel>();
		scrMap map = Kit.Add<scrMap>("Map", sliding);
		mgr.scr_Map = map;
		// The map object also carries the move from the campaign screen to the versus screen.
		Kit.Go(map, campaign, versus, false);
		map.SoundWaterFilling = Kit.Audio(Kit.Obj("SoundWaterFilling", map.transform), 2f);
		map.SoundUnlockLevel = Kit.Audio(Kit.Obj("SoundUnlockLevel", map.transform), 1f);
		map.SoundSwampReset = Kit.Audio(Kit.Obj("SoundSwampReset", map.transform), 2f);
		Transform niveles = Kit.Obj("Niveles", map.transform).transform;
		map.LevelsRoot = Kit.Obj("Levels", niveles).transform;
		map.Brush = Kit.Sprite("Brush", niveles, "Player_Roller").transform;
		map.SwampEffect = Kit.Obj("SwampEffect", niveles).transform;
		// Six cloud sprites (Cloud1 to Cloud6) sit under SwampEffect, inactive, with their alpha
		// and scale tweens disabled until used.
		for (int i = 1; i <= 6; i++)
		{
			GameObject cloud = Kit.Sprite("Cloud" + i, map.SwampEffect, "Cloud").gameObject;
			cloud.AddComponent<TweenAlpha>().enabled = false;
			cloud.AddComponent<TweenScale>().enabled = false;
			cloud.SetActive(false);
		}

		// Six levels (each with cheat slots for a retry): level 3 has an obstacle and a treasure, levels 3 and 4 are in the swamp, level 5 is behind the pay wall.
		string you = ",CheatSlots=('Bomb','Spray','Bomb')" + Player(1, "HUMAN_1", 0, "YOU");
		// Without this, a rebuild would append to the old list and break the numbering and links
		// in Level.
		levels.Clear();
		Level(map, "Length=60,StarsScore=(1000,3000,6000),StarCoins=500,Modality=MORE_COVER_IN_TIME,Level=US_Notebook,NoAITeams=0,PowerUps=('Bomb','Spray')" + you + Player(5, "AI_EASY", 1, "CPU", "SMALL"));
		Level(map, "Length=60,StarsScore=(1500,3500,7000),StarCoins=500,Modality=FIRST_COVER_PERCENT,Level=US_Palete,NoAITeams=0,PowerUps=('Speed','Time','Double Size')" + you + Player(2, "AI_NORMAL", 2, "CPU") + Player(3, "AI_EASY", 3, "CPU"));
		// Level returns the new component, so a flag can be set on the same line. Here IsSwamp is
		// set on level 3.
		Level(map, "Length=75,StarsScore=(2000,4000,8000),StarCoins=600,Modality=INK_SURVIVAL,Level=US_LCD,NoAITeams=0,PowerUps=('Extra Ink','Ink Thief')" + you + Player(4, "AI_NORMAL", 4, "CPU", "BIG") + ",Obstacle=(Static=True,Pos=(50,0,50))").IsSwamp = true;
		Level(map, "Length=60,StarsScore=(2500,5000,9000),StarCoins=700,Modality=MORE_COVER_IN_TIME,Level=US_iPad,NoAITeams=0,PowerUps=('Bomb','Air Strike','Spray')" + you + Player(6, "AI_HARD", 2, "CPU", "SMALL")).IsSwamp = true;
		// Level 5 gets a PayWall component added to the payWall object, stored on the level.
		Level(map, "Length=90,StarsScore=(3000,6000,10000),StarCoins=800,Modality=MORE_COVER_IN_TIME,Level=CH_Bamboo,NoAITeams=0,PowerUps=('Bomb','Spray','Speed','Time')" + you + Player(1, "AI_NORMAL", 5, "MATE") + Player(3, "AI_HARD", 6, "CPU") + Player(3, "AI_NORMAL", 7, "CPU")).payWall = payWall.AddComponent<PayWall>();
		Level(map, "Length=90,StarsScore=(3500,7000,12000),StarCoins=1000,Modality=FIRST_COVER_PERCENT,Level=CH_Temple,NoAITeams=0,PowerUps=('Bomb','Spray','Ink Thief','Air Strike','Double Size')" + you + Player(2, "AI_HARD", 8, "CPU") + Player(4, "AI_HARD", 5, "CPU") + Player(7, "AI_NORMAL", 6, "CPU"));

		// The reward popup is created with the false flag, and its collect button calls
		// map.CollectTreasure. levels[2] is level 3, the level with the treasure, because the list
		// is zero based.
		GameObject reward = Kit.Obj("Reward", campaign.transform, false);
		UIButton collect = Kit.Button("btCollect", reward.transform, map.CollectTreasure);
		Close(collect, reward);
		levels[2].RewardScreen = reward;
		PopIn(reward);

		Transform mobs = Kit.Obj("ClashMobs", niveles).transform;
		// Three clash mobs sit on the map at x = 200, 700 and 1200, all at y = 300.
		map.ClashMobs = new[] { Mob("paint_week", mobs, 200), Mob("power_hunt", mobs, 700), Mob("bamboo_wins", mobs, 1200) };
		Back(campaign.transform, campaign, mainMenu);
	}

	/// <summary>
	/// The level number comes from the list length, so calls must run in map order. Each level is
	/// placed 250 units right of the previous one, and even levels are raised by 120. For example,
	/// level 4 sits at (750, 120, 0). The returned component lets callers set extra fields.
	/// </summary>
	static ManageCampaignLevel Level(scrMap map, string descriptor)
	{
		int num = levels.Count + 1;
		GameObject go = Kit.Obj("Level" + num, map.LevelsRoot);
		go.transform.localPosition = new Vector3(250 * (num - 1), num % 2 == 0 ? 120 : 0, 0);
		ManageCampaignLevel l = go.AddComponent<ManageCampaignLevel>();
		go.AddComponent<OpenCampaignLevelOnClick>();
		l.LevelNum = num;
		l.VisualLevelNum = num.ToString();
		l.BattleDescriptor = descriptor;
		// levels[num - 2] is the previous level, so each level links back only to the one before
		// it. Level 1 gets an empty array.
		l.ConnectedFrom = num > 1 ? new[] { levels[num - 2] } : new ManageCampaignLevel[0];
		l.EnabledUI = Kit.Obj("Enabled", go.transform).transform;
		l.StarsRoot = Kit.Obj("Stars", l.EnabledUI).transform;
		// Creating the stars from 3 down to 1 leaves Star1 as the last child.
		for (int i = 3; i >= 1; i--) Kit.Sprite("Star" + i, l.StarsRoot, "Star");	// the level lights them from its last child
		l.Label_LevelNum = Kit.Label("Label", l.EnabledUI, l.VisualLevelNum);
		l.DisabledUI = Kit.Obj("Disabled", go.transform).transform;
		l.Clouds = Kit.Sprite("CloudsG", l.DisabledUI, "Clouds").transform;
		l.BoundaryFlag = Kit.Sprite("Shine", go.transform, "Shine").transform;
		l.Connections = Kit.Obj("Ways", go.transform).transform;
		// The way from the previous level fills when this one opens.
		if (num > 1) Kit.Sprite("To" + num, levels[num - 2].Connections, "Way").gameObject.AddComponent<UISlider>();
		Kit.Button("Button", go.transform, map.OnLevelClicked);
		// The level is added only after its links are made, so levels[num - 2] still refers to the
		// previous level. The next call then gets num + 1.
		levels.Add(l);
		return l;
	}

	/// <summary>
	/// One button does two things: its click calls m.OpenClashMob, and it also carries the move
	/// from the campaign screen to the clash mob screen. Enabled holds a progress slider and a time
	/// label, and Disabled is a sibling sprite.
	/// </summary>
	static ManageClashMob Mob(string id, Transform parent, float x)
	{
		UIButton b = Kit.Button(id, parent);
		b.transform.localPosition = new Vector3(x, 300, 0);
		ManageClashMob m = b.gameObject.AddComponent<ManageClashMob>();
		m.NameID = id;
		b.onClick.Add(new EventDelegate(m.OpenClashMob));
		Kit.Go(b, campaign, clashMob, false);
		Transform on = Kit.Obj("Enabled", b.transform).transform;
		Kit.Sprite("Slider", on, "Progress").gameObject.AddComponent<UISlider>();
		Kit.Label("LabelTime", on);
		Kit.Sprite("Disabled", b.transform, "ClashMobOff");
		m.Indicator = Kit.Obj("Indicator", b.transform);
		m.Arrow = Kit.Sprite("Arrow", m.Indicator.transform, "Arrow").transform;
		m.pCamera = uiCamera;
		return m;
	}

	/// <summary>
	/// The screen has a human slot, two mate slots and six opponent slots. All are created by
	/// VersusPlayer with the false flag, and only the opponents get a star list.
	/// </summary>
	static void BuildVersus()
	{
		Transform t = versus.transform;
		MenuScreenCamp_Versus v = versus.AddComponent<MenuScreenCamp_Versus>();
		v.GameTypeLabel = Kit.Label("GameType", t).gameObject;
		// The game type labels get I2 Localize components, so their text goes through
		// localization.
		v.GameTypeLabel.AddComponent<I2.Loc.Localize>();
		v.GameTypeDescLabel = Kit.Label("GameTypeDesc", t).gameObject;
		v.GameTypeDescLabel.AddComponent<I2.Loc.Localize>();
		v.lbLevelName = Kit.Label("LevelName", t);
		v.ScoreGO = Kit.Obj("Score", t);
		v.lbScore = Kit.Label("Label", v.ScoreGO.transform);
		v.HumanPlayer = VersusPlayer("Human", t, false);
		v.AIMates = new[] { VersusPlayer("Mate1", t, false), VersusPlayer("Mate2", t, false) };
		v.AIPlayers = new GameObject[6];
		for (int i = 0; i < 6; i++) v.AIPlayers[i] = VersusPlayer("Opponent" + (i + 1), t, true);
		Transform panel = Kit.Obj("PowerUpsPanel", t).transform;
		panel.gameObject.AddComponent<UIPanel>();
		// Power-up icons sit in a grid spaced 100 apart, inside their own panel, with a drag
		// scroll view. There is one sprite per entry of Kit.PowerUps, named "PowerUp_" plus the
		// entry.
		v.PowerUps = Kit.Add<UIGrid>("PowerUps", panel).transform;
		v.PowerUps.GetComponent<UIGrid>().cellWidth = 100;
		v.PowerUps.gameObject.AddComponent<UIDragScrollView>();
		foreach (string p in Kit.PowerUps) Kit.Sprite(p, v.PowerUps, "PowerUp_" + p);
		Kit.Button("btStart", t, v.StartBattle);
		Back(t, versus, campaign);
	}

	static GameObject VersusPlayer(string name, Transform parent, bool stars)
	{
		GameObject go = Kit.Obj(name, parent, false);
		Transform p = Kit.Obj("Player", go.transform).transform;
		// Sprite1 to Sprite3 get an empty sprite name, and only Splash gets a sprite.
		foreach (string s in new[] { "Sprite1", "Sprite2", "Sprite3", "Splash" }) Kit.Sprite(s, p, s == "Splash" ? "Splash" : "");
		if (stars)
		{
			Transform list = Kit.Obj("ListStar", go.transform).transform;
			for (int i = 1; i <= 3; i++) Kit.Sprite("Star" + i, list, "Star");
		}
		return go;
	}

	/// <summary>
	/// Four screens are built here and wired together: the main setup, one player's setup, the
	/// brush list and the level list. The player, brush and level screens each lead back to the
	/// screen that opened them.
	/// </summary>
	static void BuildBattleSetup()
	{
		// Main setup: eight player slots, the level, the modality, presets and Start.
		Transform t = battleSetup.transform;
		MenuScreenBattle_MainSetup ms = battleSetup.AddComponent<MenuScreenBattle_MainSetup>();
		GameObject players = Kit.Obj("Players", t);
		ms.PlayersRoot = players.transform;
		Kit.Go(players, battleSetup, playerSetup, false);
		// There are eight identical slots. Each has a PlayerSelectionButton, Small/Medium/Big mesh
		// sprites, three stars, a label and two labelled key sprites.
		for (int i = 1; i <= 8; i++)
		{
			UIButton slot = Kit.Button("Player" + i, players.transform);
			slot.gameObject.AddComponent<PlayerSelectionButton>();
			Transform mesh = Kit.Obj("PlayerMesh", slot.transform).transform;
			foreach (string s in new[] { "Small", "Medium", "Big" }) Kit.Sprite(s, mesh);
			Transform ctrl = Kit.Obj("Controls", slot.transform).transform;
			Transform stars = Kit.Obj("Stars", ctrl).transform;
			for (int j = 1; j <= 3; j++) Kit.Sprite("Star" + j, stars, "Star");
			Kit.Label("Label", ctrl);
			Transform keys = Kit.Obj("Keys", ctrl).transform;
			Kit.Label("Label", Kit.Sprite("Key1", keys, "Key").transform);
			Kit.Label("Label", Kit.Sprite("Key2", keys, "Key").transform);
		}
		UIButton level = Kit.Button("btLevel", t);
		// ms gets the level button's own sprite.
		ms.MapSprite = level.GetComponent<UISprite>();
		Kit.Go(level, battleSetup, levelSetup);

		Transform mod = Kit.Obj("Modality", t).transform;
		ModalitiesListScroll left = Kit.Button("btLeft", mod).gameObject.AddComponent<ModalitiesListScroll>();
		ModalitiesListScroll right = Kit.Button("btRight", mod).gameObject.AddComponent<ModalitiesListScroll>();
		ModalitiesList list = Kit.Add<ModalitiesList>("List", mod);
		// Both arrows drive the same list, one step back and one step forward. The list keeps both
		// arrows' sprites.
		left.Step = -1; right.Step = 1;
		left.List = right.List = list;
		list.LeftButton = left.GetComponent<UISprite>();
		list.RightButton = right.GetComponent<UISprite>();
		list.ModalityRoot = Kit.Obj("Root", list.transform);
		list.ModalitiesGO = new GameObject[3];
		string[] names = { "MORE COVER IN TIME", "FIRST COVER PERCENT", "INK SURVIVAL" };
		for (int i = 0; i < 3; i++)
		{
			// Each modality label uses its display name both as the starting text and as its
			// Localize term.
			list.ModalitiesGO[i] = Kit.Label("Modality" + (i + 1), list.ModalityRoot.transform, names[i]).gameObject;
			list.ModalitiesGO[i].AddComponent<I2.Loc.Localize>().Term = names[i];
		}

		// A preset also sets the modality list to the preset's modality.
		Transform presets = Kit.Obj("Presets", t).transform;
		// Each preset button runs ms.ApplyPreset and then left.OnEnable, in that order. The
		// descriptor to apply is kept in the button's Note. The Last preset holds an empty value.
		Kit.Button("Last", presets, ms.ApplyPreset, left.OnEnable).gameObject.AddComponent<Note>().Value = "";
		Kit.Button("Duel", presets, ms.ApplyPreset, left.OnEnable).gameObject.AddComponent<Note>().Value = "Length=60,Modality=MORE_COVER_IN_TIME,Level=US_Notebook" + Player(1, "HUMAN_1", 0, "Player") + Player(5, "AI_NORMAL", 1, "CPU");
		Kit.Button("Teams", presets, ms.ApplyPreset, left.OnEnable).gameObject.AddComponent<Note>().Value = "Length=90,Modality=FIRST_COVER_PERCENT,Level=US_Palete" + Player(1, "HUMAN_1", 0, "Player") + Player(1, "AI_NORMAL", 2, "Mate") + Player(3, "AI_HARD", 3, "CPU") + Player(3, "AI_NORMAL", 4, "CPU");
		Kit.Button("btStart", t, ms.StartBattle);
		// The main menu opens this screen with UIButtonActivateEx (no fade in), so it leaves through black, not by fading out.
		Back(t, battleSetup, mainMenu).Preset = ScreenTransitionManager.TransitionPreset.FadeBlack;

		// One player's setup: control (human / computer), colour, size and brush.
		t = playerSetup.transform;
		// The difficulty label is a child of the button that cycles the difficulty.
		MenuScreenBattle_PlayerSetup ps = playerSetup.AddComponent<MenuScreenBattle_PlayerSetup>();
		ps.Label_Difficulty = Kit.Label("Label", Kit.Button("btDifficulty", t, ps.SelectNextDifficulty).transform);
		ps.ColorRoot = Kit.Obj("Colors", t).transform;
		// There are eight colour buttons, and all of them call ps.SelectColor.
		for (int i = 1; i <= 8; i++) Kit.Button("Color" + i, ps.ColorRoot, ps.SelectColor);
		ps.SelectionMarker = Kit.Sprite("SelectionMarker", t, "Marker").transform;
		UISprite[] sizes = new UISprite[3];
		string[] sizeNames = { "Small", "Medium", "Big" };
		for (int i = 0; i < 3; i++)
		{
			UIButton b = Kit.Button("Size" + sizeNames[i], t);
			// b is declared inside the loop body, so each lambda captures its own button rather
			// than the last one.
			b.onClick.Add(new EventDelegate(() => ps.SelectMeshSize(b.gameObject)));
			sizes[i] = Kit.Sprite("Mesh", b.transform);
		}
		ps.Mesh_Small = sizes[0]; ps.Mesh_Medium = sizes[1]; ps.Mesh_Big = sizes[2];
		Kit.Button("btPrevious", t, ps.PreviousCharacter);
		Kit.Button("btNext", t, ps.NextCharacter);
		// Disable and OK both return to the main setup after calling ms. OK also answers the back
		// button.
		Kit.Go(Kit.Button("btBrush", t), playerSetup, brushSetup);
		Kit.Go(Kit.Button("btDisable", t, ms.DisableSelectedPlayer), playerSetup, battleSetup);
		Kit.Go(Kit.Button("btOK", t, ms.UpdateCurrentPlayer), playerSetup, battleSetup).AlternativeActivation = ScreenTransition.eAlternativeActivation.BackButton;

		// Brushes (the CH pack locked until bought) and levels (likewise).
		MenuScreenBattle_CharacterSetup cs = brushSetup.AddComponent<MenuScreenBattle_CharacterSetup>();
		// The brush screen object itself carries the move back to the player setup.
		Kit.Go(brushSetup, brushSetup, playerSetup, false);
		cs.US_Brushes = Kit.Obj("US_Brushes", brushSetup.transform);
		cs.CH_Brushes = Kit.Obj("CH_Brushes", brushSetup.transform);
		// This walks ePlayerMesh from Roller up to, but not including, NONE. Meshes declared
		// before CH_Dragon go to the US group and the rest to the CH group, so it relies on the
		// enum's order. Each button's sprite comes from cPlayerDescriptor.
		for (ePlayerMesh m = ePlayerMesh.Roller; m < ePlayerMesh.NONE; m++)
		{
			UIButton b = Kit.Button(m.ToString(), (m < ePlayerMesh.CH_Dragon ? cs.US_Brushes : cs.CH_Brushes).transform);
			b.GetComponent<UISprite>().spriteName = cPlayerDescriptor.GetSpriteNameOfMeshType(m);
			CharacterSelected c = b.gameObject.AddComponent<CharacterSelected>();
			c.MeshType = m;
			c.ScreenBrushSelection = brushSetup;
		}
		cs.CH_Locked = Kit.Obj("CH_Locked", brushSetup.transform);
		cs.CH_Pack = Pack(cs.CH_Locked);
		cs.CH_BuyPackButton = Kit.Button("btBuyPack", cs.CH_Locked.transform, cs.BuyPack_CH).gameObject;
		cs.CH_PackPrice = Kit.Label("Price", cs.CH_BuyPackButton.transform);
		Back(brushSetup.transform, brushSetup, playerSetup);

		MenuScreenBattle_LevelSetup ls = levelSetup.AddComponent<MenuScreenBattle_LevelSetup>();
		Kit.Go(levelSetup, levelSetup, battleSetup, false);
		ls.US_Levels = Kit.Obj("US_Levels", levelSetup.transform);
		ls.CH_Levels = Kit.Obj("CH_Levels", levelSetup.transform);
		// This follows the same pattern as the brushes. Scenes before CH_Lake go to the US group,
		// and each sprite is named after its enum value.
		for (eSceneName s = eSceneName.US_Notebook; s < eSceneName.NONE; s++)
		{
			UIButton b = Kit.Button(s.ToString(), (s < eSceneName.CH_Lake ? ls.US_Levels : ls.CH_Levels).transform);
			b.GetComponent<UISprite>().spriteName = s.ToString();
			LevelSelected l = b.gameObject.AddComponent<LevelSelected>();
			l.Level = s;
			l.ScreenLevelSelected = levelSetup;
		}
		ls.CH_Locked = Kit.Obj("CH_Locked", levelSetup.transform);
		ls.CH_Pack = Pack(ls.CH_Locked);
		ls.CH_BuyPackButton = Kit.Button("btBuyPack", ls.CH_Locked.transform, ls.BuyPack_CH).gameObject;
		ls.CH_PackPrice = Kit.Label("Price", ls.CH_BuyPackButton.transform);
		Back(levelSetup.transform, levelSetup, battleSetup);
	}

	/// <summary>
	/// Each call adds a new PurchasablePack to the given object. The brush screen and the level
	/// screen each get their own pack, locked, costing 20000, with no power images.
	/// </summary>
	static PurchasablePack Pack(GameObject on)
	{
		PurchasablePack p = on.AddComponent<PurchasablePack>();
		p.Cost = 20000;
		p.BuyDescription = "CHINA PACK";
		p.ImagesForPowerSelection = new string[0];
		p.IsLocked = true;
		return p;
	}

	static void BuildStore()
	{
		Transform t = store.transform;
		ScrStore s = store.AddComponent<ScrStore>();
		GameObject back = Kit.Sprite("StoreBackground", ui, "StoreBackground").gameObject;
		back.SetActive(false);
		// The background is created inactive outside the store screen and linked through
		// ObjectProxy.
		store.AddComponent<ObjectProxy>().Proxy = back;		// shown while the store is
		s.Coins = Kit.Label("Coins", t);
		s.SelectionGO = Kit.Sprite("Selection", t, "Selection").gameObject;
		Kit.Button("btCombos", t, s.ShowSection_Combos);
		Kit.Button("btCoins", t, s.ShowSection_Coins);
		s.Section_PowerUps = Kit.Obj("PowerUps", t, false);
		// Only the Combos section is created without the false flag the other sections get.
		s.Section_Combos = Kit.Obj("Combos", t);
		s.Section_Characters = Kit.Obj("Characters", t, false);
		s.Section_Maps = Kit.Obj("Maps", t, false);
		s.Section_Coins = Kit.Obj("BuyCoins", t, false);

		// The ten combos of cSettings.Combos: bought with coins, then equipped; later ones need a campaign level.
		for (int i = 0; i < cSettings.Combos.Length; i++)
		{
			Transform c = Kit.Obj("Combo" + (i + 1), s.Section_Combos.transform).transform;
			StoreItemEquipableCombo item = c.gameObject.AddComponent<StoreItemEquipableCombo>();
			item.ComboNumber = i;
			item.Price = 1000 * (i + 1);
			// Buying runs item.OnBuy and then s.UpdateCoins, so the coin label is refreshed after
			// each purchase.
			item.Button_Buy = Kit.Button("btBuy", c, item.OnBuy, s.UpdateCoins).gameObject;
			item.lPrice = Kit.Label("Price", item.Button_Buy.transform);
			item.Button_Equip = Kit.Button("btEquip", c, item.OnEquip).gameObject;
			item.Button_Equipped = Kit.Sprite("Equipped", c, "Equipped").gameObject;
			item.Button_RequiredLevel = Kit.Sprite("RequiredLevel", c, "Lock").gameObject;
			item.lRequiredLevel = Kit.Label("Label", item.Button_RequiredLevel.transform, i < 2 ? "" : (i + 1).ToString());
			item.PageCombo = s.Section_Combos;
			item.PageBuyCoins = s.Section_Coins;
		}

		Transform ch = Kit.Obj("PackCH", s.Section_Characters.transform).transform;
		StoreItemUnlockable u = ch.gameObject.AddComponent<StoreItemUnlockable>();
		u.ItemName = "PACK_CH";
		// The character pack in the store costs 20000, the same as the packs built by Pack.
		u.Price = 20000;
		u.Button_Buy = Kit.Button("btBuy", ch, u.BuyItem, s.UpdateCoins).gameObject;
		u.lPrice = Kit.Label("Price", u.Button_Buy.transform);
		u.Button_Bought = Kit.Sprite("Bought", ch, "Bought").gameObject;
		u.ThisPage = s.Section_Characters;
		u.PageBuyCoins = s.Section_Coins;

		Transform fg = Kit.Obj("FullGame", s.Section_Maps.transform).transform;
		StoreItemBuyable fb = fg.gameObject.AddComponent<StoreItemBuyable>();
		fb.Token = "FULL_GAME";
		fb.ProductID = "com.ZenneZa.BrushMaster.FullGame";
		// The full game is bought through the product ID and has no coin refresh handler.
		fb.Button_Buy = Kit.Button("btBuy", fg, fb.BuyItem).gameObject;
		fb.lPrice = Kit.Label("Price", fb.Button_Buy.transform);
		fb.Button_Bought = Kit.Sprite("Bought", fg, "Bought").gameObject;

		for (int i = 1; i <= 4; i++)
		{
			// There are four coin products, and their product IDs end in 01 to 04.
			UIButton b = Kit.Button("Coins" + i, s.Section_Coins.transform);
			BuyableProduct p = b.gameObject.AddComponent<BuyableProduct>();
			p.ProductID = "com.ZenneZa.BrushMaster.Consumable0" + i;
			p.LabelPrice = Kit.Label("Price", b.transform);
			p.StoreScreen = s;
			b.onClick.Add(new EventDelegate(p.BuyProduct));
		}
		RestorePurchases r = Kit.Button("btRestore", s.Section_Coins.transform).gameObject.AddComponent<RestorePurchases>();
		r.StoreScreen = s;
		r.GetComponent<UIButton>().onClick.Add(new EventDelegate(r.DoRestorePurchases));

		// The sections switch by tab too (the editor's activators), and Back returns to the main menu.
		GameObject[] sections = { s.Section_PowerUps, s.Section_Combos, s.Section_Characters, s.Section_Maps, s.Section_Coins };
		// Only Characters and Maps get a switch here; Combos and Coins use the ShowSection methods
		// above. Each switch shows its section and hides the other four. PowerUps has no tab of
		// its own but is hidden by both switches.
		foreach (string name in new[] { "Characters", "Maps" })
		{
			GameObject show = name == "Characters" ? s.Section_Characters : s.Section_Maps;
			List<Object> hide = new List<Object>();
			foreach (GameObject g in sections) if (g != show) hide.Add(g);
			Kit.Switch(Kit.Button("bt" + name, t).gameObject, Trigger.OnClick, 0, new Object[] { show }, hide.ToArray());
		}
		Back(t, store, mainMenu);
	}

	/// <summary>
	/// Friends, login and clash mob are built here. Login leads on to friends, and the clash mob
	/// screen leads on to versus.
	/// </summary>
	static void BuildSocial()
	{
		// Friends: the ranked list (self, friends, invite last) and the challenge.
		Transform t = friends.transform;
		ScrFriends f = friends.AddComponent<ScrFriends>();
		// Friend rows are made from the PersonFriend prefab, while the player's own row is a fixed
		// object on the screen.
		f.PrefabPersonFriend = Kit.Person(Kit.Prefab("PersonFriend"));
		f.PersonSelf = Kit.Person(Kit.Obj("PersonSelf", t)).transform;
		f.InviteFriends = Kit.Button("InviteFriends", t, f.PostToInviteFriends).transform;
		Transform scroll = Kit.Obj("Scroll", t).transform;
		scroll.gameObject.AddComponent<UIPanel>();
		f.PlayersRoot = Kit.Add<UIGrid>("Grid", scroll).transform;
		// Friend rows stack vertically in the scrolling grid.
		f.PlayersRoot.GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
		mgr.Social_PlayedChallengesTable = Kit.Obj("PlayedChallenges", t);
		// The challenge button runs f.PlayChallenge and then f.StartBattle.
		Kit.Button("btChallenge", t, f.PlayChallenge, f.StartBattle);
		Back(t, friends, mainMenu);

		scrLogin l = login.AddComponent<scrLogin>();
		Kit.Go(login, login, friends, false);
		Kit.Button("btLogin", login.transform, l.LogIn);
		Back(login.transform, login, mainMenu);

		// A clash mob: its progress, and Play, which takes its settings to the versus screen.
		t = clashMob.transform;
		ScrClashMob cm = clashMob.AddComponent<ScrClashMob>();
		cm.Title = Kit.Label("Title", t);
		cm.Descriptor = Kit.Label("Description", t);
		cm.ProgressLabel = Kit.Label("Progress", t);
		cm.ProgressSlider = Kit.Sprite("ProgressBar", t, "Progress").gameObject.AddComponent<UISlider>();
		cm.TimeLeft = Kit.Label("TimeLeft", t);
		cm.Reward = Kit.Label("Reward", t);
		cm.ActionType = Kit.Label("ActionType", t);
		// Play calls cm.StartClashMob and moves to the versus screen.
		Kit.Go(Kit.Button("btPlay", t, cm.StartClashMob), clashMob, versus);
		Back(t, clashMob, campaign);
	}
}
