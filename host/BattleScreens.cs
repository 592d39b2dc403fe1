// The battle scenes' screens under "UI Root": HUD, countdown, pause, tournament score, the campaign,
// clash-mob and challenge results, power-up slots, input bars; buttons wired to the screens' handlers.
using System.Linq;
using I2.Loc;
using UnityEngine;
using Object = UnityEngine.Object;
using Trigger = DelayedAction.ActivationTrigger;

static partial class BattleScene
{
	/// <summary>
	/// Builds every battle screen under one UI root and stores each in cGame. The order matters:
	/// the HUD must exist before Pause, which puts its pause button on the HUD and pauses the HUD.
	/// The friend row is made once and shared by both win screens.
	/// </summary>
	static void Screens(cGame g)
	{
		GameObject uiRoot = Kit.Obj("UI Root");
		uiRoot.AddComponent<Camera>();
		Transform ui = uiRoot.transform;
		ScreenTransitionManager stm = Kit.Add<ScreenTransitionManager>("ScreenTransitionManager", ui);
		// The fade sprite and the transition sprite both start inactive.
		stm.FadeBlack = Kit.Sprite("FadeBlack", stm.transform, "Black");
		stm.FadeBlack.gameObject.SetActive(false);
		stm.Sprite = Kit.Obj("Sprite", stm.transform, false);
		// The background starts hidden.
		g.Background = Kit.Sprite("Background", ui, "Background").gameObject;
		g.Background.SetActive(false);

		Transform bars = Kit.Obj("InputBars", ui).transform;
		// Makes four input bars, one for each BrushCtrl value from 0 to 3.
		g.InputBars = Enumerable.Range(0, 4).Select(i => InputBar(bars, i)).ToArray();
		g.scr_HUD = Hud(ui, g);
		g.scr_CountDown = CountDown(ui);
		g.scr_Pause = Pause(ui, g);
		g.scr_TournamentScore = Tournament(ui, g);
		// The friend row is a template under the inactive prefab holder, with a score of "0".
		GameObject friend = Kit.Person(Kit.Prefab("PersonFriend"), "0");
		g.scr_Campaign_Win = CampaignWin(ui, g, friend);
		g.scr_Campaign_Loose = CampaignLose(ui, g);
		g.scr_ClashMobResult = ClashMobResult(ui);
		g.scr_ChallengeResultWin = ChallengeWin(ui, g, friend);
		g.scr_ChallengeResultLoose = ChallengeLose(ui, g);
		g.scr_PowerUpSlots = Kit.Screen("MenuScreen_PowerUpSlots", ui);
		// This screen has only a title and no script.
		Kit.Label("Title", g.scr_PowerUpSlots.transform, "POWER-UP SLOTS");
	}

	static InputBar InputBar(Transform parent, int i)
	{
		GameObject go = Kit.Obj("InputBar" + (i + 1), parent);
		// Bars 0 and 1 sit at the bottom and top (y -330 and 330), and bars 2 and 3 at the left
		// and right (x -600 and 600), all at z 10.
		go.transform.localPosition = new Vector3(i < 2 ? 0 : (i == 2 ? -600 : 600), i == 0 ? -330 : (i == 1 ? 330 : 0), 10);
		InputBar bar = go.AddComponent<InputBar>();
		bar.Widget = go.AddComponent<UISprite>();
		bar.Slider = go.AddComponent<UISlider>();
		bar.Slider.thumb = Kit.Sprite("Thumb", go.transform, "Thumb").transform;
		bar.Slider.thumb.gameObject.AddComponent<BoxCollider>();
		// The horizontal bars get an 800 by 60 hit area, the vertical ones 60 by 500.
		go.AddComponent<BoxCollider>().size = i < 2 ? new Vector3(800, 60, 0) : new Vector3(60, 500, 0);
		bar.PlayerControl = (BrushCtrl)i;
		return bar;
	}

	static GameObject Hud(Transform ui, cGame g)
	{
		GameObject go = Kit.Screen("MenuScreen_HUD", ui);
		MenuScreen_HUD hud = go.AddComponent<MenuScreen_HUD>();
		Transform t = go.transform;
		hud.Object_LevelName = Kit.Label("LevelName", t);
		// Loc with no term, so these labels carry a Localize component that has no term.
		Loc(hud.Object_LevelName);
		hud.Object_GameTypeName = Kit.Label("GameTypeName", t);
		Loc(hud.Object_GameTypeName);
		hud.Object_Score = Kit.Label("Score", t, "0");
		// The score pops from 1.5 scale over 0.3 s. Like every tween made by Tween, it starts
		// disabled and plays only once something enables it.
		Tween<TweenScale>(hud.Object_Score.gameObject, 0.3f).from = new Vector3(1.5f, 1.5f, 1);
		hud.Label_NewScore = Kit.Label("NewScore", t);
		hud.Label_NewScore.enabled = false;
		Localize loc = Loc(hud.Label_NewScore);
		// After localizing, the new-score label calls the HUD's OnModifyLocalizationScoreType. The
		// method is named by a string, so the call stops working if that method is renamed.
		loc.LocalizeCallBack.Target = hud;
		loc.LocalizeCallBack.MethodName = "OnModifyLocalizationScoreType";
		Tween<TweenScale>(hud.Label_NewScore.gameObject, 0.3f).from = new Vector3(1.5f, 1.5f, 1);

		hud.Object_ColorBarsTable = Kit.Obj("ColorBars", go).transform;
		// Makes eight player rows, each 40 lower than the last (Bar1 at -40, Bar8 at -320). Each
		// row has a color bar, a player sprite and five slot sprites under one Powers child.
		for (int i = 1; i <= 8; i++)
		{
			Transform bar = Kit.Obj("Bar" + i, hud.Object_ColorBarsTable).transform;
			bar.localPosition = new Vector3(0, -40 * i, 0);
			Kit.Sprite("ColorBar", bar, "Bar");
			Kit.Sprite("Player", bar);
			for (int s = 1; s <= 5; s++) Kit.Sprite("Powers/Slot" + s, bar);
		}
		hud.Object_ColorPctRegion = Kit.Sprite("ColorPctRegion", t, "Region");
		// The level progress bar carries a looping sound and a clock sprite.
		hud.Object_LevelProgressBar = Kit.Obj("LevelProgress", go).AddComponent<UISlider>();
		Kit.Audio(hud.Object_LevelProgressBar.gameObject, 1f).loop = true;
		Kit.Sprite("Clock", hud.Object_LevelProgressBar.transform, "Clock");

		UISprite message = Kit.Sprite("PowerUpPickedMessage", t, "MessageBack");
		Loc(Kit.Label("Label", message.transform));
		hud.Object_PowerUpPickedMessage = message.gameObject;
		// The message switches itself off 2 s after each time it is shown, and it starts hidden.
		Kit.Switch(message.gameObject, Trigger.OnEnable, 2f, null, new Object[] { message.gameObject });
		message.gameObject.SetActive(false);
		hud.PowerUp_Image = Kit.Sprite("PowerUpImage", t);
		hud.PowerUp_Image.gameObject.SetActive(false);
		hud.PowerUp_ProgressCircle = Kit.Sprite("PowerUpProgress", t, "Circle");
		// The progress circle fills from 0 over 1.5 s and starts hidden.
		TweenSpriteFillAmount fill = Tween<TweenSpriteFillAmount>(hud.PowerUp_ProgressCircle.gameObject, 1.5f);
		fill.from = 0;
		hud.PowerUp_ProgressCircle.gameObject.SetActive(false);
		// Tapping the human slot runs the HUD's SpawnNextPowerUpSlot; the slot's PowerUp sprite is
		// kept for the HUD.
		UIButton slot = Kit.Button("HumanSlot", Kit.Obj("HumanSlotRoot", go).transform, hud.SpawnNextPowerUpSlot);
		hud.PowerUp_HumanSlot = Kit.Sprite("PowerUp", slot.transform);

		Transform joysticks = Kit.Obj("Joysticks", go).transform;
		// The four joysticks are stored in cGame, not in the HUD, even though they live under the
		// HUD screen.
		g.Joysticks = Enumerable.Range(0, 4).Select(i => Joystick(joysticks, i)).ToArray();
		return go;
	}

	static InputJoystick Joystick(Transform parent, int i)
	{
		GameObject go = Kit.Obj("Joystick" + (i + 1), parent);
		InputJoystick j = go.AddComponent<InputJoystick>();
		j.Widget = go.AddComponent<UISprite>();
		j.Thumb = Kit.Sprite("Thumb", go.transform, "Thumb").transform;
		j.Line = Kit.Sprite("Line", go.transform, "Line");
		// Each joystick has a throw button that runs the joystick's own ThrowPowerUp; the button's
		// PowerUp sprite is kept for the joystick.
		j.SpriteThrowPowerUp = Kit.Sprite("PowerUp", Kit.Button("ThrowPowerUp", go.transform, j.ThrowPowerUp).transform);
		j.PlayerControl = (BrushCtrl)i;
		return j;
	}

	static GameObject CountDown(Transform ui)
	{
		GameObject go = Kit.Screen("MenuScreen_CountDown", ui);
		MenuScreen_CountDown c = go.AddComponent<MenuScreen_CountDown>();
		c.Object_CountDownSequence = Kit.Obj("Sequence", go);
		// Each entry holds the mode object's name, the first label's text and the second label's
		// text; the mode objects start inactive.
		foreach (var m in new[] { new[] { "FCP_mode", "FIRST COVER PERCENT", "25 PERCENT" }, new[] { "MCT_mode", "MORE COVER IN TIME", "" }, new[] { "IS_mode", "INK SURVIVAL", "MOST COVER WINS" } })
		{
			Transform mode = Kit.Obj(m[0], c.Object_CountDownSequence, false).transform;
			// The first text doubles as its own localization term. The second label is not
			// localized, and it is empty for the MCT mode.
			Loc(Kit.Label("Text1", mode, m[1]), m[1]);
			Kit.Label("Text2/Label", mode, m[2]);
		}
		return go;
	}

	// Pausing switches off the game and the HUD and opens this screen; resuming undoes it.
	static GameObject Pause(Transform ui, cGame g)
	{
		GameObject go = Kit.Screen("MenuScreen_Pause", ui);
		// Shows eight score rows, each under Scores/ScoreN with a slider, a fill bar, a name and a
		// player sprite; the three arrays share the row index.
		ScoreList list = go.AddComponent<ScoreList>();
		list.ScoreSpriteList = new UISprite[8];
		list.ScoreLabelList = new UILabel[8];
		list.MainScoreSprites = new UISprite[8];
		for (int i = 0; i < 8; i++)
		{
			Transform row = Kit.At(go.transform, "Scores/Score" + (i + 1));
			row.gameObject.AddComponent<UISlider>();
			list.ScoreSpriteList[i] = Kit.Sprite("Fill", row, "Bar");
			list.ScoreLabelList[i] = Kit.Label("Name", row);
			list.MainScoreSprites[i] = Kit.Sprite("Player", row);
		}
		// The camera button toggles the camera mode through the score list, which also keeps the
		// button's label.
		list.LabelCameraType = Kit.Label("Label", Kit.Button("BtnCamera", go.transform, list.ToogleCameraMode).transform);
		// The pause and resume buttons share this one array, so resume turns back on exactly what
		// pause turned off.
		GameObject[] paused = { g.gameObject, g.scr_HUD };
		// The pause button lives on the HUD: clicking it pauses the game and the HUD and shows
		// this screen, and resume hides the screen again.
		PauseButton(g.scr_HUD.transform, "BtnPause", true, paused, go);
		PauseButton(go.transform, "BtnResume", false, paused, go);
		// Restart plays the battle again in place (cGame logs it as a restart); the HUD comes back after the countdown.
		PauseButton(go.transform, "BtnRestart", false, new[] { g.gameObject }, go).GetComponent<UIButton>().onClick.Add(new EventDelegate(g.StartBattle));
		// Leaves the battle for the menu scene and opens the main menu after the load.
		LevelButton(go.transform, "BtnMenu", eSceneName.Menu, eMenuScenes.MainMenu);
		return go;
	}

	static GameObject PauseButton(Transform parent, string name, bool pause, GameObject[] objects, GameObject screen)
	{
		GameObject button = Kit.Sprite(name, parent).gameObject;
		PauseController p = Kit.Act<PauseController>(button);
		p.Pause = pause;
		p.GameObjects = objects;
		// On click, a pausing button switches the screen on, and any other button switches it off.
		Kit.Switch(button, Trigger.OnClick, 0, pause ? new Object[] { screen } : null, pause ? null : new Object[] { screen });
		button.AddComponent<UIButton>();
		return button;
	}

	static GameObject Tournament(Transform ui, cGame g)
	{
		GameObject go = Kit.Screen("MenuScreen_TournamentScore", ui);
		// Resets the screen's tweens each time it is shown.
		go.AddComponent<ResetTweenOnEnable>();
		scrTournamentScore s = go.AddComponent<scrTournamentScore>();
		Transform t = go.transform;
		s.PlayersMainRoot = Kit.Obj("Players", go).transform;
		// The player lanes start 200 below the screen's center.
		s.PlayersMainRoot.localPosition = new Vector3(0, -200, 0);
		// The bars' and the ball's sounds: each switch plays once, then switches itself off until enabled again.
		foreach (string sound in new[] { "SndBars", "SndBall" })
		{
			UIButtonActivateEx a = Kit.Switch(s.PlayersMainRoot.gameObject, Trigger.OnEnable, 0, new Object[] { Kit.Audio(Kit.Obj(sound, go), 1.8f) });
			a.DeActivate = new Object[] { a };
			a.enabled = false;
		}
		for (int i = 1; i <= 8; i++)
		{
			Transform bar = Kit.Obj("Bar" + i, s.PlayersMainRoot).transform;
			// Places the bars 120 apart, from Bar1 at x 0 to Bar8 at x 840.
			bar.localPosition = new Vector3(120 * (i - 1), 0, 0);
			Transform root = Kit.Obj("Toogleable", bar).transform;
			// Each lane's sound starts disabled.
			Kit.Audio(root.gameObject, 2f).enabled = false;
			Transform icon = Kit.Obj("PlayerIco", root).transform;
			Tween<TweenScale>(icon.gameObject, 0.3f).from = new Vector3(1.3f, 1.3f, 1);
			// Tapping a player's icon runs SetLocalPlayersReadyToPlay, the same handler as the
			// Play button.
			UIButton player = Kit.Button("PlayerButton", icon, s.SetLocalPlayersReadyToPlay);
			player.gameObject.AddComponent<BoxCollider>();
			// The waiting sign starts hidden.
			Kit.Sprite("Dots", Kit.Obj("WaitingSign", player.gameObject, false).transform, "Waiting");
			Kit.Sprite("SpritePlayer", player.transform);
			Tween<TweenAlpha>(Kit.Label("PlayerName", root).gameObject, 0.5f);
			Transform lane = Kit.Obj("Lane", root).transform;
			Transform score = Kit.Obj("LabelScore", lane).transform;
			Tween<TweenScale>(score.gameObject, 0.3f).from = Vector3.zero;
			// The score pops from zero. Its switch stays disabled until something enables it; it
			// then shows the score and switches itself off.
			UIButtonActivateEx show = Kit.Switch(score.gameObject, Trigger.OnEnable, 0, new Object[] { score.gameObject });
			show.DeActivate = new Object[] { show };
			show.enabled = false;
			Kit.Label("Label", score);
			// Makes eight splash sprites along the lane under Steps/PathSplash, each filling over
			// 0.6 s.
			for (int j = 1; j <= 8; j++) Tween<TweenSpriteFillAmount>(Kit.Sprite("Steps/PathSplash/Splash" + j, lane, "Splash").gameObject, 0.6f);
			Kit.Sprite("Can/CanShadow", lane, "Can");
			Kit.Sprite("Can/finish", lane, "Finish");
			Tween<TweenSpriteFillAmount>(Kit.Sprite("Foreground", root, "Foreground").gameObject, 0.6f);
			GameObject crown = Kit.Sprite("Crown", root, "Crown").gameObject;
			crown.SetActive(false);
			// The crown appears 0.5 s after the bar is activated.
			Kit.Switch(bar.gameObject, Trigger.OnActivate, 0.5f, new Object[] { crown });
		}
		s.WinnerLabel = Kit.Label("WinnerLabel", t);
		// The AI button reaches its handler by message name, so a method with that name must exist
		// on the screen's scripts.
		s.BtnUseAI = Kit.Button("BtnUseAI", t, () => s.SendMessage("BtnUseAI_OnClick")).gameObject;
		s.BtnMainMenu_Normal = LevelButton(t, "BtnMainMenu_Normal", eSceneName.Menu, eMenuScenes.MainMenu);
		s.BtnMainMenu_Winner = LevelButton(t, "BtnMainMenu_Winner", eSceneName.Menu, eMenuScenes.MainMenu);
		Kit.Button("BtnRestart", t, s.RestartTournament);
		Kit.Button("BtnPlay", t, s.SetLocalPlayersReadyToPlay);
		s.CombosRoot = Kit.Obj("Combos", go).transform;
		Kit.Label("Combo0", s.CombosRoot, "NO COMBO");
		// Combo0 reads NO COMBO. Each combo i becomes the label Combo(i+1), with its names joined
		// by ", " and uppercased, so a combo {"a", "b"} reads "A, B".
		for (int i = 0; i < cSettings.Combos.Length; i++) Kit.Label("Combo" + (i + 1), s.CombosRoot, string.Join(", ", cSettings.Combos[i]).ToUpper());
		s.EntranceTransition = Kit.Go(Kit.Obj("EntranceTransition", t), null, go);
		// When the exit transition's out effect ends, it runs DisableBackground and then
		// StartBattle, in that order.
		s.ExitTransition = Kit.Go(Kit.Obj("ExitTransition", t), go, null, true, s.DisableBackground, g.StartBattle);
		return go;
	}

	static GameObject CampaignWin(Transform ui, cGame g, GameObject friend)
	{
		GameObject go = Kit.Screen("ScrCampaignWin", ui);
		ScrCampaignWin w = go.AddComponent<ScrCampaignWin>();
		// All the win content sits under Anchor_Center/All, which is made on first use.
		Transform all = Kit.At(go.transform, "Anchor_Center/All");
		Kit.Sprite("Center Info/MainPlayer/Sprite (Player)", all);
		Kit.Sprite("Center Info/MainPlayer/Sprite (Splash)", all, "Splash");
		// Makes three star rows, Star1 to Star3, with their score labels in slots 0 to 2.
		w.Label_StarScores = new UILabel[3];
		for (int i = 1; i <= 3; i++)
		{
			Kit.Sprite("List Star/Star" + i, all, "Star");
			w.Label_StarScores[i - 1] = Kit.Label("List Star/StarScore" + i, all);
		}
		w.Label_Score = Kit.Label("Score", all, "0");
		w.Label_Coins = Kit.Label("Coins", all);
		Tween<TweenScale>(w.Label_Coins.gameObject, 0.3f).from = new Vector3(1.5f, 1.5f, 1);
		w.Label_LevelNum = Kit.Label("LevelNum", all);
		w.Label_NewScore = Kit.Label("NewScore", all, "NEW BEST SCORE");
		w.Label_BestScore = Kit.Label("BestScore", all);
		w.PrefabPersonFriend = friend;
		// Friends fills the three fields through out arguments.
		Friends(go.transform, g, out w.PersonSelf, out w.InviteFriends, out w.PlayersRoot);
		// The share button starts hidden and pops in from zero scale.
		w.EveryPlayButton = EveryPlay(go.transform, w.ShareEveryPlayVideo);
		// The score starts counting up 1 s after the screen is shown.
		Message(go, 1f, w.StartScoreCountUp);
		LevelButton(all, "BtnNext", eSceneName.Menu, eMenuScenes.Campaign_Map);
		Retry(all, "BtnRetry", go, g);
		return go;
	}

	static GameObject CampaignLose(Transform ui, cGame g)
	{
		GameObject go = Kit.Screen("ScrCampaignLose", ui);
		ScrCampaignLose l = go.AddComponent<ScrCampaignLose>();
		Transform t = go.transform;
		// Retry plays the level again in place, so cheats bought here reach the new battle.
		l.ButtonRetry = Retry(t, "ButtonRetry", go, g);
		l.ButtonMenu = LevelButton(t, "ButtonMenu", eSceneName.Menu, eMenuScenes.Campaign_Map);
		l.LevelName = Kit.Label("LevelName", t);
		l.lReason = Kit.Label("Reason", t);
		l.lAccountCoins = Kit.Label("AccountCoins", t);
		// The cheats button runs BuyCheats, and its Cost label starts at "300".
		l.lCheatsCost = Kit.Label("Cost", Kit.Button("BtnCheats", t, l.BuyCheats).transform, "300");
		Kit.Button("BtnBuyCoins", t, l.OpenBuyCoinsScreen);
		l.WinnerSprite = Kit.Sprite("Winner/Sprite", t);
		l.WinnerSplash = Kit.Sprite("Winner/Splash", t, "Splash");
		l.LooserSprite = Kit.Sprite("Looser/Sprite", t);
		l.LooserSplash = Kit.Sprite("Looser/Splash", t, "Splash");
		l.SwampFailed = Kit.Label("SwampFailed", t, "SWAMP LEVEL FAILED").gameObject;
		l.GameFailed = Kit.Label("GameFailed", t, "LEVEL FAILED").gameObject;
		l.CheatExplanation = Kit.Label("CheatExplanation", t, "BUY CHEATS: POWER-UPS FOR THE RETRY").gameObject;
		l.NotEnoughCoinsAndNoIAP = Kit.Label("NotEnoughCoins", t, "NOT ENOUGH COINS").gameObject;
		// The not-enough-coins note starts hidden and is switched on when the OpenBuyCoins object
		// is activated.
		l.NotEnoughCoinsAndNoIAP.SetActive(false);
		Kit.Switch(Kit.Obj("OpenBuyCoins", go), Trigger.OnActivate, 0, new Object[] { l.NotEnoughCoinsAndNoIAP });
		// Kit.Button skips a null callback, so this button gets no click handler of its own.
		l.EveryPlayButton = EveryPlay(t, null);
		return go;
	}

	static GameObject ClashMobResult(Transform ui)
	{
		GameObject go = Kit.Screen("ScrClashMobResult", ui);
		ScrClashMobResult r = go.AddComponent<ScrClashMobResult>();
		Transform t = go.transform;
		r.Title = Kit.Label("Title", t);
		r.ProgressLabel = Kit.Label("Progress", t);
		r.TimeLeft = Kit.Label("TimeLeft", t);
		r.Reward = Kit.Label("Reward", t);
		r.ProgressSlider = Kit.Obj("ProgressSlider", go).AddComponent<UISlider>();
		// The progress slider carries a looping sound.
		Kit.Audio(r.ProgressSlider.gameObject, 1f).loop = true;
		LevelButton(t, "BtnContinue", eSceneName.Menu, eMenuScenes.Campaign_Map);
		return go;
	}

	static GameObject ChallengeWin(Transform ui, cGame g, GameObject friend)
	{
		GameObject go = Kit.Screen("ScrChallengeResultWin", ui);
		ScrChallengeResultWin w = go.AddComponent<ScrChallengeResultWin>();
		Transform t = go.transform;
		w.LabelEarnings = Kit.Label("Earnings", t, "0");
		w.LabelScore = Kit.Label("Score", t);
		w.PointsIcon = Kit.Sprite("PointsIcon", t, "Coin").gameObject;
		w.RewardLabel = Kit.Label("RewardLabel", t, "REWARD").gameObject;
		w.PrefabPersonFriend = friend;
		Friends(t, g, out w.PersonSelf, out w.InviteFriends, out w.PlayersRoot);
		// Makes three timed calls after the screen is shown: the score countdown at 0.5 s, the
		// score swap at 1.5 s and the rewards countdown at 2 s.
		Message(go, 0.5f, w.StartScoreCountDown);
		Message(go, 1.5f, w.ReplaceOldScoreByNew);
		Message(go, 2f, w.StartRewardsCountDown);
		LevelButton(t, "BtnContinue", eSceneName.Menu, eMenuScenes.Challenges);
		return go;
	}

	static GameObject ChallengeLose(Transform ui, cGame g)
	{
		GameObject go = Kit.Screen("ScrChallengeResultLoose", ui);
		ScrChallengeResultLoose l = go.AddComponent<ScrChallengeResultLoose>();
		l.LabelNewScore = Kit.Label("NewScore", go.transform);
		l.LabelOldScore = Kit.Label("OldScore", go.transform);
		// Retry restarts the battle in place, while Continue leads to the challenges screen.
		Retry(go.transform, "BtnRetry", go, g);
		LevelButton(go.transform, "BtnContinue", eSceneName.Menu, eMenuScenes.Challenges);
		return go;
	}

	// The friends' leaderboard of a result screen: ScrFriends.ShowFriends fills the grid with copies of the row prefab.
	static void Friends(Transform screen, cGame g, out Transform self, out Transform invite, out Transform root)
	{
		UIGrid grid = Kit.Add<UIGrid>("Friends", screen);
		// The rows stack vertically, 90 apart.
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.cellHeight = 90;
		root = grid.transform;
		// The player's own row starts with a score of "0".
		self = Kit.Person(Kit.Obj("PersonSelf", root), "0").transform;
		invite = Kit.Button("InviteFriends", root, g.FacebookInviteFriends).transform;
	}

	static GameObject EveryPlay(Transform screen, EventDelegate.Callback share)
	{
		GameObject b = Kit.Button("BtnEveryplay", screen, share).gameObject;
		Tween<TweenScale>(b, 0.3f).from = Vector3.zero;
		b.SetActive(false);
		return b;
	}

	// Leaving the scene would drop the battle's players (cGame.OnDestroy clears them): a retry starts the battle again in place.
	static GameObject Retry(Transform parent, string name, GameObject screen, cGame g)
	{
		// The button has no click handler. Its transition hides the screen on click and runs
		// StartBattle when the out effect ends.
		GameObject b = Kit.Button(name, parent).gameObject;
		Kit.Go(b, screen, null, true, g.StartBattle);
		return b;
	}

	static GameObject LevelButton(Transform parent, string name, eSceneName scene, eMenuScenes screen = eMenuScenes.Default)
	{
		GameObject b = Kit.Button(name, parent).gameObject;
		// On click, OpenLevel loads the scene and then opens the given menu screen, or Default
		// when no screen is given.
		OpenLevel o = Kit.Act<OpenLevel>(b);
		o.Scene = scene;
		o.ScreenToOpenAfterLoad = screen;
		return b;
	}

	static void Message(GameObject go, float delay, EventDelegate.Callback call)
	{
		// Calls the callback once the delay has passed after each enable.
		Kit.Act<DelayedMessage>(go, Trigger.OnEnable, delay).Message.Add(new EventDelegate(call));
	}

	static T Tween<T>(GameObject go, float duration) where T : UITweener
	{
		T tw = go.AddComponent<T>();
		tw.duration = duration;
		// Starts disabled so it does not play when it is built; scripts enable it to play it.
		tw.enabled = false;
		return tw;
	}

	static Localize Loc(UILabel label, string term = null)
	{
		Localize l = label.gameObject.AddComponent<Localize>();
		l.Term = term;
		return l;
	}
}
