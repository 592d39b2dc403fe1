// Builds the objects of the engine scene Level_Menu: the menu screens under "UI Root" (as cMenuMGR
// names them), the managers and the music beside them. Buttons run the handlers the screens expose;
// screen changes go through ScreenTransition / UIButtonActivateEx as in the editor scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Trigger = DelayedAction.ActivationTrigger;

static partial class MenuScene
{
	static Transform ui;
	static Camera uiCamera;
	static cMenuMGR mgr;
	static GameObject mainMenu, campaign, versus, battleSetup, playerSetup, levelSetup, brushSetup, store, friends, login,
		clashMob, multiplayer, presentation, processingFb, payWall, payWallFull;

	public static void Build()
	{
		GameObject root = Kit.Obj("UI Root");
		ui = root.transform;
		uiCamera = Kit.Add<Camera>("Camera", ui);
		uiCamera.transform.localPosition = new Vector3(0, 0, -1000);
		mgr = root.AddComponent<cMenuMGR>();

		mainMenu = Screen("MainMenu", true);
		campaign = Screen("Campaign"); versus = Screen("Versus");
		battleSetup = Screen("BattleSetup"); playerSetup = Screen("PlayerSetup"); levelSetup = Screen("LevelSetup"); brushSetup = Screen("BrushSetup");
		store = Screen("Store"); friends = Screen("Friends"); login = Screen("Login"); clashMob = Screen("ClashMob");
		multiplayer = Screen("Multiplayer"); presentation = Screen("Presentation");
		payWall = Screen("PayWall"); payWallFull = Screen("PayWallFullGame"); processingFb = Screen("ProcessingFb");
		Kit.Label("Label", processingFb.transform, "CONNECTING...");

		mgr.scr_MainMenu = mainMenu; mgr.scr_Campaign = campaign; mgr.scr_CampaignBattleSelection = versus; mgr.scr_Social = friends;
		mgr.scr_Multiplayer = multiplayer; mgr.scr_Presentation = presentation;
		mgr.prefab_NetworkManager = Kit.Prefab("NetworkManager");
		mgr.prefab_NetworkManager.AddComponent<NetworkManager>();
		mgr.Prefab_PlayedChallenge = Kit.Prefab("PlayedChallenge");

		BuildMainMenu();
		BuildCampaign();
		BuildVersus();
		BuildBattleSetup();
		BuildStore();
		BuildSocial();
		BuildOthers();
		BuildManagers();
	}

	static GameObject Screen(string name, bool active = false)
	{
		GameObject go = Kit.Obj(name, ui, active);
		go.AddComponent<UIPanel>();
		return go;
	}

	static UIButton Btn(string name, Transform parent, params EventDelegate.Callback[] handlers)
	{
		UIButton b = Kit.Button(name, parent);
		foreach (EventDelegate.Callback h in handlers) b.onClick.Add(new EventDelegate(h));
		return b;
	}

	// A screen change: on click of its object, or (onClick false) when a script calls Execute.
	static ScreenTransition Go(Component on, GameObject from, GameObject to, bool onClick = true) { return Go(on.gameObject, from, to, onClick); }
	static ScreenTransition Go(GameObject on, GameObject from, GameObject to, bool onClick = true)
	{
		ScreenTransition t = on.AddComponent<ScreenTransition>();
		t.Trigger = onClick ? Trigger.OnClick : Trigger.OnActivate;
		t.CurrentScreen = from;
		t.NextScreen = to;
		t.DisableCurrentScreen = from != null;
		t.OutEffectDeactivate = new GameObject[0];
		t.InEffectActivate = new GameObject[0];
		return t;
	}

	static ScreenTransition Back(Transform parent, GameObject from, GameObject to)
	{
		ScreenTransition t = Go(Btn("btBack", parent), from, to);
		t.AlternativeActivation = ScreenTransition.eAlternativeActivation.BackButton;
		return t;
	}

	static UIButtonActivateEx Switch(Component on, Trigger trigger, Object[] activate, params Object[] deactivate)
	{
		UIButtonActivateEx a = on.gameObject.AddComponent<UIButtonActivateEx>();
		a.Trigger = trigger;
		a.Activate = activate;
		a.DeActivate = deactivate;
		a.Toogle = new Object[0];
		return a;
	}

	static void Close(Component button, GameObject what) { Switch(button, Trigger.OnClick, new Object[0], what); }

	static void BuildMainMenu()
	{
		Transform t = mainMenu.transform;
		scrMainMenu s = mainMenu.AddComponent<scrMainMenu>();
		LiteVersionSwitch lite = Kit.Add<LiteVersionSwitch>("LiteSwitch", t);

		UIButton battle = Btn("btBattle", t, mgr.SetCampaignOff);
		battle.onClick.Add(new EventDelegate(() => mgr.OpenLocalBattleScreen(battle.gameObject)));
		Switch(battle, Trigger.OnActivate, new Object[] { battleSetup }, mainMenu);
		Go(Btn("btCampaign", t, mgr.OffsetCampaignPanelToLastLevel), mainMenu, campaign);
		Go(Btn("btStore", t), mainMenu, store);
		UIButton social = Btn("btSocial", t, s.OpenSocial);
		Go(social, mainMenu, friends, false);
		s.TransitionToLogIn = Go(Kit.Obj("ToLogin", social.transform), mainMenu, login, false);
		s.OptionGO_Social = social.gameObject;
		mgr.Social_NumNewMsgs = Kit.Label("NumNewMsgs", social.transform).gameObject;
		mgr.Social_NumNewMsgs.SetActive(false);
		UIButton full = Btn("btFullGame", t);
		Switch(full, Trigger.OnClick, new Object[] { payWallFull });
		lite.Token = "FULL_GAME";
		lite.EnableWhenNoAchievedToken = new[] { full.gameObject };

		Transform opt = Kit.Obj("Options", t).transform;
		s.LabelCameraType = Kit.Label("Label", Btn("btCamera", opt, s.ToogleCameraMode).transform);
		Btn("btSuggestions", opt, s.SendEmailWithSuggestions);
		Kit.Sprite("Volume", opt, "Slider").gameObject.AddComponent<UISlider>().gameObject.AddComponent<VolumeSlider>();
		Btn("btMusic", opt).gameObject.AddComponent<MusicVolumeToggle>();
		Btn("btLanguage", opt).gameObject.AddComponent<LanguajeButton>();
		Btn("btWeb", opt).gameObject.AddComponent<OpenWeb>().URL = "http://www.studio.example";

		BannerSelection banners = Kit.Add<BannerSelection>("Banners", t);
		banners.Banner_ITapPirate = Btn("ITapPirate", banners.transform).gameObject;
		banners.Banner_UnlockGame = Btn("UnlockGame", banners.transform).gameObject;
		Btn("RateUs", banners.transform);
		foreach (Transform b in banners.transform) b.gameObject.AddComponent<OpenWeb>().URL = "http://www.studio.example/" + b.name;
	}

	static void BuildOthers()
	{
		// The presentation (trailer) slides and the multiplayer lobby, opened after a load when asked for.
		Transform slides = Kit.Add<SequenceFader>("Slides", presentation.transform).transform;
		for (int i = 1; i <= 3; i++) Kit.Sprite("Slide" + i, slides, "Slide" + i);
		DelayedMessage next = presentation.AddComponent<DelayedMessage>();
		next.Trigger = Trigger.OnEnable;
		next.Delay = 6f;
		next.Message.Add(new EventDelegate(Go(Btn("btSkip", presentation.transform), presentation, mainMenu).Execute));
		scrMultiplayer mp = multiplayer.AddComponent<scrMultiplayer>();
		mp.LobbyOptions = new[] { Kit.Add<UIToggle>("AIs", multiplayer.transform) };
		mp.CustomGameCode = Kit.Label("Code", multiplayer.transform);
		Back(multiplayer.transform, multiplayer, mainMenu);

		// The full-game pay wall (from the main menu) and the stars pay wall before campaign level 5.
		PayWallFullGame pf = payWallFull.AddComponent<PayWallFullGame>();
		pf.Token = "FULL_GAME";
		pf.RequiredInAppPurchaseProductID = "com.ZenneZa.BrushMaster.FullGame";
		pf.Label_NumCoins = Kit.Label("NumCoins", payWallFull.transform);
		pf.Label_IAP_Price = Kit.Label("Price", Btn("btBuy", payWallFull.transform, pf.UnlockWithInAppPurchase).transform);
		Btn("btOpenStore", payWallFull.transform, pf.OpenFullGameInStore);
		Btn("btClose", payWallFull.transform, pf.ClosePayWall);

		PayWall pw = payWall.GetComponent<PayWall>();
		Transform p = payWall.transform;
		pw.Token = "LEVEL5_UNLOCKED";
		pw.Label_NumStars = Kit.Label("NumStars", p);
		pw.Label_Required_NumStars = Kit.Label("RequiredStars", p, "9");
		pw.Label_NumCoins = Kit.Label("NumCoins", p);
		pw.Label_Required_Coins = Kit.Label("RequiredCoins", p, "5000");
		pw.Label_NumLevels = Kit.Label("NumLevels", p);
		pw.Label_Required_Levels = Kit.Label("RequiredLevels", p);
		pw.RequiredLevels = levels.Take(4).ToArray();
		pw.ExitEffect = Go(Kit.Obj("Exit", p), payWall, null, false);
		Go(Btn("btUnlockCoins", p, pw.UnlockWithCoins), payWall, store, false);
		Btn("btClose", p, pw.ClosePayWall);
		foreach (GameObject popup in new[] { payWall, payWallFull }) PopIn(popup);
	}

	// Pop-ups grow and fade in each time they open (their exit transitions fade them out).
	static void PopIn(GameObject popup)
	{
		TweenScale grow = popup.AddComponent<TweenScale>();
		grow.from = new Vector3(0.8f, 0.8f, 1f);
		grow.duration = 0.3f;
		TweenAlpha fade = popup.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.duration = 0.3f;
		popup.AddComponent<ResetTweenOnEnable>();
	}

	static void BuildManagers()
	{
		ScreenTransitionManager stm = Kit.Add<ScreenTransitionManager>("ScreenTransitionManager", ui);
		stm.FadeBlack = Kit.Sprite("FadeBlack", ui, "Black");
		stm.FadeBlack.color = Color.black;
		stm.FadeBlack.gameObject.SetActive(false);

		SocialManager sm = Kit.Add<SocialManager>("SocialManager", ui);
		sm.Transition_ProcessingFb = Go(Kit.Obj("ToProcessing", sm.transform), null, processingFb, false);
		sm.Transition_ExitProcessingFb = Go(Kit.Obj("FromProcessing", sm.transform), processingFb, null, false);

		// Messages: a clash mob's result and the rate-5-stars request.
		NotificationsManager nm = Kit.Add<NotificationsManager>("Notifications", ui);
		nm.MsgClashMobCompleted = Message("ClashMobCompleted", nm.transform);
		Kit.Label("Label Coins", Kit.Obj("Coins", nm.MsgClashMobCompleted.transform.Find("Message/Bottom/btOne")).transform);
		nm.MsgClashMobCompleted.transform.Find("Message/Bottom/btOne").GetComponent<UIButton>().onClick.Add(new EventDelegate(nm.CollectRewardFromClashMobMessage));
		nm.MsgClashMobFailed = Message("ClashMobFailed", nm.transform);
		Close(nm.MsgClashMobFailed.transform.Find("Message/Bottom/btOne"), nm.MsgClashMobFailed);
		nm.MsgRate_5_Stars = Message("Rate5Stars", nm.transform);
		UIButton rate = Btn("btRate", nm.MsgRate_5_Stars.transform.Find("Message/Bottom"), nm.Execute_Rate_5_Stars);
		Close(rate, nm.MsgRate_5_Stars);
		Close(nm.MsgRate_5_Stars.transform.Find("Message/Bottom/btOne"), nm.MsgRate_5_Stars);

		DialogBox db = Kit.Add<DialogBox>("DialogBox", ui);
		db.oDialogBox = Kit.Obj("Dialog", db.transform, false);
		Transform note = Kit.Obj("NoteBook", Kit.Obj("Anchor", db.oDialogBox.transform).transform).transform;
		Kit.Label("Label", note);
		Close(Btn("btOk", note), db.oDialogBox);
		Close(Btn("btCancel", note), db.oDialogBox);

		LoginBox lb = Kit.Add<LoginBox>("LoginBox", ui);
		lb.oLoginBox = Kit.Obj("Box", lb.transform, false);
		lb.MainMenuScreen = mainMenu;
		Btn("btLogin", lb.oLoginBox.transform, lb.CheckDataAndLog);

		CustomCursor cursor = Kit.Add<CustomCursor>("Cursor", Kit.Obj("CursorLayer", ui).transform);
		Kit.Audio(cursor.gameObject, 0.5f);
		cursor.SpritePrefab = Kit.Prefab("CursorStep").AddComponent<UISprite>().transform;
		cursor.SpritePrefab.GetComponent<UISprite>().spriteName = "Cursor";

		// Beside the UI: the music and the store (which keeps itself across loads).
		GameObject music = Kit.Obj("Music");
		AudioSource src = Kit.Audio(music, 120f);
		src.loop = src.playOnAwake = true;
		music.AddComponent<VolumeController>().MusicSrc = src;
		Kit.Obj("Store").AddComponent<Store>();
	}

	static GameObject Message(string name, Transform parent)
	{
		GameObject go = Kit.Obj(name, parent, false);
		Transform bottom = Kit.Obj("Bottom", Kit.Obj("Message", go.transform).transform).transform;
		Kit.Label("Title", bottom);
		Btn("btOne", bottom);
		return go;
	}
}
