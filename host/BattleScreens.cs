// The battle scenes' screens under "UI Root": HUD, countdown, pause, tournament score, the campaign,
// clash-mob and challenge results, power-up slots, input bars; buttons wired to the screens' handlers.
using System.Linq;
using I2.Loc;
using UnityEngine;
using Object = UnityEngine.Object;
using Trigger = DelayedAction.ActivationTrigger;

static partial class BattleScene
{
	static void Screens(cGame g)
	{
		GameObject uiRoot = Kit.Obj("UI Root");
		uiRoot.AddComponent<Camera>();
		Transform ui = uiRoot.transform;
		ScreenTransitionManager stm = Kit.Add<ScreenTransitionManager>("ScreenTransitionManager", ui);
		stm.FadeBlack = Kit.Sprite("FadeBlack", stm.transform, "Black");
		stm.FadeBlack.gameObject.SetActive(false);
		stm.Sprite = Kit.Obj("Sprite", stm.transform, false);
		g.Background = Kit.Sprite("Background", ui, "Background").gameObject;
		g.Background.SetActive(false);

		Transform bars = Kit.Obj("InputBars", ui).transform;
		g.InputBars = Enumerable.Range(0, 4).Select(i => InputBar(bars, i)).ToArray();
		g.scr_HUD = Hud(ui, g);
		g.scr_CountDown = CountDown(ui);
		g.scr_Pause = Pause(ui, g);
		g.scr_TournamentScore = Tournament(ui, g);
		GameObject friend = Kit.Prefab("PersonFriend");
		Row(friend.transform);
		g.scr_Campaign_Win = CampaignWin(ui, g, friend);
		g.scr_Campaign_Loose = CampaignLose(ui, g);
		g.scr_ClashMobResult = ClashMobResult(ui);
		g.scr_ChallengeResultWin = ChallengeWin(ui, g, friend);
		g.scr_ChallengeResultLoose = ChallengeLose(ui, g);
		g.scr_PowerUpSlots = Screen(ui, "MenuScreen_PowerUpSlots");
		Label(g.scr_PowerUpSlots.transform, "Title", "POWER-UP SLOTS");
	}

	static InputBar InputBar(Transform parent, int i)
	{
		GameObject go = Kit.Obj("InputBar" + (i + 1), parent);
		go.transform.localPosition = new Vector3(i < 2 ? 0 : (i == 2 ? -600 : 600), i == 0 ? -330 : (i == 1 ? 330 : 0), 10);
		InputBar bar = go.AddComponent<InputBar>();
		bar.Widget = go.AddComponent<UISprite>();
		bar.Slider = go.AddComponent<UISlider>();
		bar.Slider.thumb = Kit.Sprite("Thumb", go.transform, "Thumb").transform;
		bar.Slider.thumb.gameObject.AddComponent<BoxCollider>();
		go.AddComponent<BoxCollider>().size = i < 2 ? new Vector3(800, 60, 0) : new Vector3(60, 500, 0);
		bar.PlayerControl = (BrushCtrl)i;
		return bar;
	}

	static GameObject Hud(Transform ui, cGame g)
	{
		GameObject go = Screen(ui, "MenuScreen_HUD");
		MenuScreen_HUD hud = go.AddComponent<MenuScreen_HUD>();
		Transform t = go.transform;
		hud.Object_LevelName = Label(t, "LevelName");
		Loc(hud.Object_LevelName);
		hud.Object_GameTypeName = Label(t, "GameTypeName");
		Loc(hud.Object_GameTypeName);
		hud.Object_Score = Label(t, "Score", "0");
		Tween<TweenScale>(hud.Object_Score.gameObject, 0.3f).from = new Vector3(1.5f, 1.5f, 1);
		hud.Label_NewScore = Label(t, "NewScore");
		hud.Label_NewScore.enabled = false;
		Localize loc = Loc(hud.Label_NewScore);
		loc.LocalizeCallBack.Target = hud;
		loc.LocalizeCallBack.MethodName = "OnModifyLocalizationScoreType";
		Tween<TweenScale>(hud.Label_NewScore.gameObject, 0.3f).from = new Vector3(1.5f, 1.5f, 1);

		hud.Object_ColorBarsTable = Kit.Obj("ColorBars", go).transform;
		for (int i = 1; i <= 8; i++)
		{
			Transform bar = Kit.Obj("Bar" + i, hud.Object_ColorBarsTable).transform;
			bar.localPosition = new Vector3(0, -40 * i, 0);
			Sprite(bar, "ColorBar", "Bar");
			Sprite(bar, "Player");
			for (int s = 1; s <= 5; s++) Sprite(bar, "Powers/Slot" + s);
		}
		hud.Object_ColorPctRegion = Sprite(t, "ColorPctRegion", "Region");
		hud.Object_LevelProgressBar = Kit.Obj("LevelProgress", go).AddComponent<UISlider>();
		Kit.Audio(hud.Object_LevelProgressBar.gameObject, 1f).loop = true;
		Sprite(hud.Object_LevelProgressBar.transform, "Clock", "Clock");

		UISprite message = Sprite(t, "PowerUpPickedMessage", "MessageBack");
		Loc(Label(message.transform, "Label"));
		hud.Object_PowerUpPickedMessage = message.gameObject;
		Switch(message.gameObject, Trigger.OnEnable, 2f, null, new Object[] { message.gameObject });
		message.gameObject.SetActive(false);
		hud.PowerUp_Image = Sprite(t, "PowerUpImage");
		hud.PowerUp_Image.gameObject.SetActive(false);
		hud.PowerUp_ProgressCircle = Sprite(t, "PowerUpProgress", "Circle");
		TweenSpriteFillAmount fill = Tween<TweenSpriteFillAmount>(hud.PowerUp_ProgressCircle.gameObject, 1.5f);
		fill.from = 0;
		hud.PowerUp_ProgressCircle.gameObject.SetActive(false);
		UIButton slot = Kit.Button("HumanSlot", Kit.Obj("HumanSlotRoot", go).transform, hud.SpawnNextPowerUpSlot);
		hud.PowerUp_HumanSlot = Sprite(slot.transform, "PowerUp");

		Transform joysticks = Kit.Obj("Joysticks", go).transform;
		g.Joysticks = Enumerable.Range(0, 4).Select(i => Joystick(joysticks, i)).ToArray();
		return go;
	}

	static InputJoystick Joystick(Transform parent, int i)
	{
		GameObject go = Kit.Obj("Joystick" + (i + 1), parent);
		InputJoystick j = go.AddComponent<InputJoystick>();
		j.Widget = go.AddComponent<UISprite>();
		j.Thumb = Sprite(go.transform, "Thumb", "Thumb").transform;
		j.Line = Sprite(go.transform, "Line", "Line");
		j.SpriteThrowPowerUp = Sprite(Kit.Button("ThrowPowerUp", go.transform, j.ThrowPowerUp).transform, "PowerUp");
		j.PlayerControl = (BrushCtrl)i;
		return j;
	}

	static GameObject CountDown(Transform ui)
	{
		GameObject go = Screen(ui, "MenuScreen_CountDown");
		MenuScreen_CountDown c = go.AddComponent<MenuScreen_CountDown>();
		c.Object_CountDownSequence = Kit.Obj("Sequence", go);
		foreach (var m in new[] { new[] { "FCP_mode", "FIRST COVER PERCENT", "25 PERCENT" }, new[] { "MCT_mode", "MORE COVER IN TIME", "" }, new[] { "IS_mode", "INK SURVIVAL", "MOST COVER WINS" } })
		{
			Transform mode = Kit.Obj(m[0], c.Object_CountDownSequence, false).transform;
			Loc(Label(mode, "Text1", m[1]), m[1]);
			Label(mode, "Text2/Label", m[2]);
		}
		return go;
	}

	// Pausing switches off the game and the HUD and opens this screen; resuming undoes it.
	static GameObject Pause(Transform ui, cGame g)
	{
		GameObject go = Screen(ui, "MenuScreen_Pause");
		ScoreList list = go.AddComponent<ScoreList>();
		list.ScoreSpriteList = new UISprite[8];
		list.ScoreLabelList = new UILabel[8];
		list.MainScoreSprites = new UISprite[8];
		for (int i = 0; i < 8; i++)
		{
			Transform row = At(go.transform, "Scores/Score" + (i + 1));
			row.gameObject.AddComponent<UISlider>();
			list.ScoreSpriteList[i] = Sprite(row, "Fill", "Bar");
			list.ScoreLabelList[i] = Label(row, "Name");
			list.MainScoreSprites[i] = Sprite(row, "Player");
		}
		list.LabelCameraType = Label(Kit.Button("BtnCamera", go.transform, list.ToogleCameraMode).transform, "Label");
		GameObject[] paused = { g.gameObject, g.scr_HUD };
		PauseButton(g.scr_HUD.transform, "BtnPause", true, paused, go);
		PauseButton(go.transform, "BtnResume", false, paused, go);
		// Restart plays the battle again in place (cGame logs it as a restart); the HUD comes back after the countdown.
		PauseButton(go.transform, "BtnRestart", false, new[] { g.gameObject }, go).GetComponent<UIButton>().onClick.Add(new EventDelegate(g.StartBattle));
		LevelButton(go.transform, "BtnMenu", eSceneName.Menu, eMenuScenes.MainMenu);
		return go;
	}

	static GameObject PauseButton(Transform parent, string name, bool pause, GameObject[] objects, GameObject screen)
	{
		GameObject button = Kit.Sprite(name, parent).gameObject;
		PauseController p = Act<PauseController>(button);
		p.Pause = pause;
		p.GameObjects = objects;
		Switch(button, Trigger.OnClick, 0, pause ? new Object[] { screen } : null, pause ? null : new Object[] { screen });
		button.AddComponent<UIButton>();
		return button;
	}

	static GameObject Tournament(Transform ui, cGame g)
	{
		GameObject go = Screen(ui, "MenuScreen_TournamentScore");
		go.AddComponent<ResetTweenOnEnable>();
		scrTournamentScore s = go.AddComponent<scrTournamentScore>();
		Transform t = go.transform;
		s.PlayersMainRoot = Kit.Obj("Players", go).transform;
		s.PlayersMainRoot.localPosition = new Vector3(0, -200, 0);
		// The bars' and the ball's sounds: each switch plays once, then switches itself off until enabled again.
		foreach (string sound in new[] { "SndBars", "SndBall" })
		{
			UIButtonActivateEx a = Switch(s.PlayersMainRoot.gameObject, Trigger.OnEnable, 0, new Object[] { Kit.Audio(Kit.Obj(sound, go), 1.8f) });
			a.DeActivate = new Object[] { a };
			a.enabled = false;
		}
		for (int i = 1; i <= 8; i++)
		{
			Transform bar = Kit.Obj("Bar" + i, s.PlayersMainRoot).transform;
			bar.localPosition = new Vector3(120 * (i - 1), 0, 0);
			Transform root = Kit.Obj("Toogleable", bar).transform;
			Kit.Audio(root.gameObject, 2f).enabled = false;
			Transform icon = Kit.Obj("PlayerIco", root).transform;
			Tween<TweenScale>(icon.gameObject, 0.3f).from = new Vector3(1.3f, 1.3f, 1);
			UIButton player = Kit.Button("PlayerButton", icon, s.SetLocalPlayersReadyToPlay);
			player.gameObject.AddComponent<BoxCollider>();
			Sprite(Kit.Obj("WaitingSign", player.gameObject, false).transform, "Dots", "Waiting");
			Sprite(player.transform, "SpritePlayer");
			Tween<TweenAlpha>(Label(root, "PlayerName").gameObject, 0.5f);
			Transform lane = Kit.Obj("Lane", root).transform;
			Transform score = Kit.Obj("LabelScore", lane).transform;
			Tween<TweenScale>(score.gameObject, 0.3f).from = Vector3.zero;
			UIButtonActivateEx show = Switch(score.gameObject, Trigger.OnEnable, 0, new Object[] { score.gameObject });
			show.DeActivate = new Object[] { show };
			show.enabled = false;
			Label(score, "Label");
			for (int j = 1; j <= 8; j++) Tween<TweenSpriteFillAmount>(Sprite(lane, "Steps/PathSplash/Splash" + j, "Splash").gameObject, 0.6f);
			Sprite(lane, "Can/CanShadow", "Can");
			Sprite(lane, "Can/finish", "Finish");
			Tween<TweenSpriteFillAmount>(Sprite(root, "Foreground", "Foreground").gameObject, 0.6f);
			GameObject crown = Sprite(root, "Crown", "Crown").gameObject;
			crown.SetActive(false);
			Switch(bar.gameObject, Trigger.OnActivate, 0.5f, new Object[] { crown });
		}
		s.WinnerLabel = Label(t, "WinnerLabel");
		s.BtnUseAI = Kit.Button("BtnUseAI", t, () => s.SendMessage("BtnUseAI_OnClick")).gameObject;
		s.BtnMainMenu_Normal = LevelButton(t, "BtnMainMenu_Normal", eSceneName.Menu, eMenuScenes.MainMenu);
		s.BtnMainMenu_Winner = LevelButton(t, "BtnMainMenu_Winner", eSceneName.Menu, eMenuScenes.MainMenu);
		Kit.Button("BtnRestart", t, s.RestartTournament);
		Kit.Button("BtnPlay", t, s.SetLocalPlayersReadyToPlay);
		s.CombosRoot = Kit.Obj("Combos", go).transform;
		Label(s.CombosRoot, "Combo0", "NO COMBO");
		for (int i = 0; i < cSettings.Combos.Length; i++) Label(s.CombosRoot, "Combo" + (i + 1), string.Join(", ", cSettings.Combos[i]).ToUpper());
		s.EntranceTransition = Transition(t, "EntranceTransition", null, go);
		s.ExitTransition = Transition(t, "ExitTransition", go, null, s.DisableBackground, g.StartBattle);
		return go;
	}

	static GameObject CampaignWin(Transform ui, cGame g, GameObject friend)
	{
		GameObject go = Screen(ui, "ScrCampaignWin");
		ScrCampaignWin w = go.AddComponent<ScrCampaignWin>();
		Transform all = At(go.transform, "Anchor_Center/All");
		Sprite(all, "Center Info/MainPlayer/Sprite (Player)");
		Sprite(all, "Center Info/MainPlayer/Sprite (Splash)", "Splash");
		w.Label_StarScores = new UILabel[3];
		for (int i = 1; i <= 3; i++)
		{
			Sprite(all, "List Star/Star" + i, "Star");
			w.Label_StarScores[i - 1] = Label(all, "List Star/StarScore" + i);
		}
		w.Label_Score = Label(all, "Score", "0");
		w.Label_Coins = Label(all, "Coins");
		Tween<TweenScale>(w.Label_Coins.gameObject, 0.3f).from = new Vector3(1.5f, 1.5f, 1);
		w.Label_LevelNum = Label(all, "LevelNum");
		w.Label_NewScore = Label(all, "NewScore", "NEW BEST SCORE");
		w.Label_BestScore = Label(all, "BestScore");
		w.PrefabPersonFriend = friend;
		Friends(go.transform, g, out w.PersonSelf, out w.InviteFriends, out w.PlayersRoot);
		w.EveryPlayButton = EveryPlay(go.transform, w.ShareEveryPlayVideo);
		Message(go, 1f, w.StartScoreCountUp);
		LevelButton(all, "BtnNext", eSceneName.Menu, eMenuScenes.Campaign_Map);
		Retry(all, "BtnRetry", go, g);
		return go;
	}

	static GameObject CampaignLose(Transform ui, cGame g)
	{
		GameObject go = Screen(ui, "ScrCampaignLose");
		ScrCampaignLose l = go.AddComponent<ScrCampaignLose>();
		Transform t = go.transform;
		// Retry plays the level again in place, so cheats bought here reach the new battle.
		l.ButtonRetry = Retry(t, "ButtonRetry", go, g);
		l.ButtonMenu = LevelButton(t, "ButtonMenu", eSceneName.Menu, eMenuScenes.Campaign_Map);
		l.LevelName = Label(t, "LevelName");
		l.lReason = Label(t, "Reason");
		l.lAccountCoins = Label(t, "AccountCoins");
		l.lCheatsCost = Label(Kit.Button("BtnCheats", t, l.BuyCheats).transform, "Cost", "300");
		Kit.Button("BtnBuyCoins", t, l.OpenBuyCoinsScreen);
		l.WinnerSprite = Sprite(t, "Winner/Sprite");
		l.WinnerSplash = Sprite(t, "Winner/Splash", "Splash");
		l.LooserSprite = Sprite(t, "Looser/Sprite");
		l.LooserSplash = Sprite(t, "Looser/Splash", "Splash");
		l.SwampFailed = Label(t, "SwampFailed", "SWAMP LEVEL FAILED").gameObject;
		l.GameFailed = Label(t, "GameFailed", "LEVEL FAILED").gameObject;
		l.CheatExplanation = Label(t, "CheatExplanation", "BUY CHEATS: POWER-UPS FOR THE RETRY").gameObject;
		l.NotEnoughCoinsAndNoIAP = Label(t, "NotEnoughCoins", "NOT ENOUGH COINS").gameObject;
		l.NotEnoughCoinsAndNoIAP.SetActive(false);
		Switch(Kit.Obj("OpenBuyCoins", go), Trigger.OnActivate, 0, new Object[] { l.NotEnoughCoinsAndNoIAP });
		l.EveryPlayButton = EveryPlay(t, null);
		return go;
	}

	static GameObject ClashMobResult(Transform ui)
	{
		GameObject go = Screen(ui, "ScrClashMobResult");
		ScrClashMobResult r = go.AddComponent<ScrClashMobResult>();
		Transform t = go.transform;
		r.Title = Label(t, "Title");
		r.ProgressLabel = Label(t, "Progress");
		r.TimeLeft = Label(t, "TimeLeft");
		r.Reward = Label(t, "Reward");
		r.ProgressSlider = Kit.Obj("ProgressSlider", go).AddComponent<UISlider>();
		Kit.Audio(r.ProgressSlider.gameObject, 1f).loop = true;
		LevelButton(t, "BtnContinue", eSceneName.Menu, eMenuScenes.Campaign_Map);
		return go;
	}

	static GameObject ChallengeWin(Transform ui, cGame g, GameObject friend)
	{
		GameObject go = Screen(ui, "ScrChallengeResultWin");
		ScrChallengeResultWin w = go.AddComponent<ScrChallengeResultWin>();
		Transform t = go.transform;
		w.LabelEarnings = Label(t, "Earnings", "0");
		w.LabelScore = Label(t, "Score");
		w.PointsIcon = Sprite(t, "PointsIcon", "Coin").gameObject;
		w.RewardLabel = Label(t, "RewardLabel", "REWARD").gameObject;
		w.PrefabPersonFriend = friend;
		Friends(t, g, out w.PersonSelf, out w.InviteFriends, out w.PlayersRoot);
		Message(go, 0.5f, w.StartScoreCountDown);
		Message(go, 1.5f, w.ReplaceOldScoreByNew);
		Message(go, 2f, w.StartRewardsCountDown);
		LevelButton(t, "BtnContinue", eSceneName.Menu, eMenuScenes.Challenges);
		return go;
	}

	static GameObject ChallengeLose(Transform ui, cGame g)
	{
		GameObject go = Screen(ui, "ScrChallengeResultLoose");
		ScrChallengeResultLoose l = go.AddComponent<ScrChallengeResultLoose>();
		l.LabelNewScore = Label(go.transform, "NewScore");
		l.LabelOldScore = Label(go.transform, "OldScore");
		Retry(go.transform, "BtnRetry", go, g);
		LevelButton(go.transform, "BtnContinue", eSceneName.Menu, eMenuScenes.Challenges);
		return go;
	}

	// The friends' leaderboard of a result screen: ScrFriends.ShowFriends fills the grid with copies of the row prefab.
	static void Friends(Transform screen, cGame g, out Transform self, out Transform invite, out Transform root)
	{
		UIGrid grid = Kit.Add<UIGrid>("Friends", screen);
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.cellHeight = 90;
		root = grid.transform;
		self = Kit.Obj("PersonSelf", root).transform;
		Row(self);
		invite = Kit.Button("InviteFriends", root, g.FacebookInviteFriends).transform;
	}

	static void Row(Transform row)
	{
		Sprite(row, "Avatar", "Player_Roller");
		Label(row, "Name");
		Label(row, "score", "0");
	}

	static GameObject EveryPlay(Transform screen, EventDelegate.Callback share)
	{
		GameObject b = Kit.Button("BtnEveryplay", screen, share).gameObject;
		Tween<TweenScale>(b, 0.3f).from = Vector3.zero;
		b.SetActive(false);
		return b;
	}

	static ScreenTransition Transition(Transform parent, string name, GameObject current, GameObject next, params EventDelegate.Callback[] onOut)
	{
		ScreenTransition s = (name == null ? parent.gameObject : Kit.Obj(name, parent)).AddComponent<ScreenTransition>();
		s.CurrentScreen = current;
		s.NextScreen = next;
		s.OutEffectDeactivate = new GameObject[0];
		s.InEffectActivate = new GameObject[0];
		foreach (EventDelegate.Callback c in onOut) s.OutEffectOnFinish.Add(new EventDelegate(c));
		return s;
	}

	// Leaving the scene would drop the battle's players (cGame.OnDestroy clears them): a retry starts the battle again in place.
	static GameObject Retry(Transform parent, string name, GameObject screen, cGame g)
	{
		GameObject b = Kit.Button(name, parent).gameObject;
		Transition(b.transform, null, screen, null, g.StartBattle);
		return b;
	}

	static GameObject LevelButton(Transform parent, string name, eSceneName scene, eMenuScenes screen = eMenuScenes.Default)
	{
		GameObject b = Kit.Button(name, parent).gameObject;
		OpenLevel o = Act<OpenLevel>(b);
		o.Scene = scene;
		o.ScreenToOpenAfterLoad = screen;
		return b;
	}

	static void Message(GameObject go, float delay, EventDelegate.Callback call)
	{
		Act<DelayedMessage>(go, Trigger.OnEnable, delay).Message.Add(new EventDelegate(call));
	}

	// An inactive screen with its panel.
	static GameObject Screen(Transform ui, string name)
	{
		GameObject go = Kit.Obj(name, ui, false);
		go.AddComponent<UIPanel>();
		return go;
	}

	static T Tween<T>(GameObject go, float duration) where T : UITweener
	{
		T tw = go.AddComponent<T>();
		tw.duration = duration;
		tw.enabled = false;
		return tw;
	}

	static Localize Loc(UILabel label, string term = null)
	{
		Localize l = label.gameObject.AddComponent<Localize>();
		l.Term = term;
		return l;
	}

	// The object at a path under parent, made where missing.
	static Transform At(Transform parent, string path)
	{
		foreach (string part in path.Split('/')) parent = parent.Find(part) ?? Kit.Obj(part, parent).transform;
		return parent;
	}

	static UILabel Label(Transform parent, string path, string text = "")
	{
		UILabel l = At(parent, path).gameObject.AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	static UISprite Sprite(Transform parent, string path, string sprite = "")
	{
		UISprite s = At(parent, path).gameObject.AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}
}
