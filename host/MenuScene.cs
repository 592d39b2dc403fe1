// Builds the objects of the engine scene Level_Menu: the menu screens under "UI Root" (as cMenuMGR
// names them), the managers and the music beside them. Buttons run the handlers the screens expose;
// screen changes go through ScreenTransition / UIButtonActivateEx as in the editor scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Trigger = DelayedAction.ActivationTrigger;

static partial class MenuScene
{
	/// <summary>
	/// These fields are shared by Build and the builders it calls. Build sets them all before any
	/// builder runs, because the builders wire buttons to these screens and to mgr.
	/// </summary>
	static Transform ui;
	static Camera uiCamera;
	static cMenuMGR mgr;
	static GameObject mainMenu, campaign, versus, battleSetup, playerSetup, levelSetup, brushSetup, store, friends, login,
		clashMob, multiplayer, presentation, processingFb, payWall, payWallFull;

	/// <summary>
	/// Works in a fixed order: first the root, camera and manager, then every screen, then the
	/// builders that link screens to each other, and the managers last.
	/// </summary>
	public static void Build()
	{
		GameObject root = Kit.Obj("UI Root");
		ui = root.transform;
		uiCamera = Kit.Add<Camera>("Camera", ui);
		// The UI camera sits 1000 units behind the root.
		uiCamera.transform.localPosition = new Vector3(0, 0, -1000);
		mgr = root.AddComponent<cMenuMGR>();

		// Only the main menu starts active; every other screen starts hidden.
		mainMenu = Kit.Screen("MainMenu", ui, true);
		campaign = Kit.Screen("Campaign", ui); versus = Kit.Screen("Versus", ui);
		battleSetup = Kit.Screen("BattleSetup", ui); playerSetup = Kit.Screen("PlayerSetup", ui); levelSetup = Kit.Screen("LevelSetup", ui); brushSetup = Kit.Screen("BrushSetup", ui);
		store = Kit.Screen("Store", ui); friends = Kit.Screen("Friends", ui); login = Kit.Screen("Login", ui); clashMob = Kit.Screen("ClashMob", ui);
		multiplayer = Kit.Screen("Multiplayer", ui); presentation = Kit.Screen("Presentation", ui);
		payWall = Kit.Screen("PayWall", ui); payWallFull = Kit.Screen("PayWallFullGame", ui); processingFb = Kit.Screen("ProcessingFb", ui);
		Kit.Label("Label", processingFb.transform, "CONNECTING...");

		// The versus screen is handed to the manager as its campaign battle selection screen.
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

	/// <summary>
	/// A back button that also fires from the back-button alternative activation.
	/// </summary>
	static ScreenTransition Back(Transform parent, GameObject from, GameObject to)
	{
		ScreenTransition t = Kit.Go(Kit.Button("btBack", parent), from, to);
		t.AlternativeActivation = ScreenTransition.eAlternativeActivation.BackButton;
		return t;
	}

	/// <summary>
	/// A click switch that only turns what off.
	/// </summary>
	static void Close(Component button, GameObject what) { Kit.Switch(button.gameObject, Trigger.OnClick, 0, new Object[0], what); }

	static void BuildMainMenu()
	{
		Transform t = mainMenu.transform;
		scrMainMenu s = mainMenu.AddComponent<scrMainMenu>();
		LiteVersionSwitch lite = Kit.Add<LiteVersionSwitch>("LiteSwitch", t);

		UIButton battle = Kit.Button("btBattle", t, mgr.SetCampaignOff);
		// A click runs SetCampaignOff and then opens the local battle screen with this button.
		battle.onClick.Add(new EventDelegate(() => mgr.OpenLocalBattleScreen(battle.gameObject)));
		// When this button is activated, the battle setup screen is shown and the main menu is
		// hidden.
		Kit.Switch(battle.gameObject, Trigger.OnActivate, 0, new Object[] { battleSetup }, mainMenu);
		// Before the screens change, the campaign panel is moved to the last level.
		Kit.Go(Kit.Button("btCampaign", t, mgr.OffsetCampaignPanelToLastLevel), mainMenu, campaign);
		Kit.Go(Kit.Button("btStore", t), mainMenu, store);
		UIButton social = Kit.Button("btSocial", t, s.OpenSocial);
		// The social transitions fire only when a script calls Execute, not on click; the main
		// menu script keeps the login one.
		Kit.Go(social, mainMenu, friends, false);
		s.TransitionToLogIn = Kit.Go(Kit.Obj("ToLogin", social.transform), mainMenu, login, false);
		s.OptionGO_Social = social.gameObject;
		mgr.Social_NumNewMsgs = Kit.Label("NumNewMsgs", social.transform).gameObject;
		// The new-messages badge starts hidden.
		mgr.Social_NumNewMsgs.SetActive(false);
		UIButton full = Kit.Button("btFullGame", t);
		Kit.Switch(full.gameObject, Trigger.OnClick, 0, new Object[] { payWallFull });
		// FULL_GAME is the same token the full-game pay wall holds. The full-game button is listed
		// for the lite switch to enable when that token is not achieved.
		lite.Token = "FULL_GAME";
		lite.EnableWhenNoAchievedToken = new[] { full.gameObject };

		Transform opt = Kit.Obj("Options", t).transform;
		s.LabelCameraType = Kit.Label("Label", Kit.Button("btCamera", opt, s.ToogleCameraMode).transform);
		Kit.Button("btSuggestions", opt, s.SendEmailWithSuggestions);
		// The volume sprite carries both the slider and the control that reads it.
		Kit.Sprite("Volume", opt, "Slider").gameObject.AddComponent<UISlider>().gameObject.AddComponent<VolumeSlider>();
		Kit.Button("btMusic", opt).gameObject.AddComponent<MusicVolumeToggle>();
		Kit.Button("btLanguage", opt).gameObject.AddComponent<LanguajeButton>();
		Kit.Button("btWeb", opt).gameObject.AddComponent<OpenWeb>().URL = "http://www.studio.example";

		BannerSelection banners = Kit.Add<BannerSelection>("Banners", t);
		banners.Banner_ITapPirate = Kit.Button("ITapPirate", banners.transform).gameObject;
		banners.Banner_UnlockGame = Kit.Button("UnlockGame", banners.transform).gameObject;
		Kit.Button("RateUs", banners.transform);
		// Every child of Banners, the two kept banners and RateUs alike, opens the shared web
		// address followed by "/" and its own name.
		foreach (Transform b in banners.transform) b.gameObject.AddComponent<OpenWeb>().URL = "http://www.studio.example/" + b.name;
	}

	static void BuildOthers()
	{
		// The presentation (trailer) slides and the multiplayer lobby, opened after a load when asked for.
		Transform slides = Kit.Add<SequenceFader>("Slides", presentation.transform).transform;
		// Makes three slides, each showing the sprite with its own name.
		for (int i = 1; i <= 3; i++) Kit.Sprite("Slide" + i, slides, "Slide" + i);
		// Six seconds after the presentation opens, the skip button's transition is executed. The
		// timer and a click on skip therefore reach the main menu through the same transition.
		Kit.Act<DelayedMessage>(presentation, Trigger.OnEnable, 6f).Message.Add(new EventDelegate(Kit.Go(Kit.Button("btSkip", presentation.transform), presentation, mainMenu).Execute));
		scrMultiplayer mp = multiplayer.AddComponent<scrMultiplayer>();
		// The lobby has one option, the AIs toggle.
		mp.LobbyOptions = new[] { Kit.Add<UIToggle>("AIs", multiplayer.transform) };
		mp.CustomGameCode = Kit.Label("Code", multiplayer.transform);
		Back(multiplayer.transform, multiplayer, mainMenu);

		// The full-game pay wall (from the main menu) and the stars pay wall before campaign level 5.
		PayWallFullGame pf = payWallFull.AddComponent<PayWallFullGame>();
		pf.Token = "FULL_GAME";
		// The in-app product that the full game is bought with.
		pf.RequiredInAppPurchaseProductID = "com.ZenneZa.BrushMaster.FullGame";
		pf.Label_NumCoins = Kit.Label("NumCoins", payWallFull.transform);
		pf.Label_IAP_Price = Kit.Label("Price", Kit.Button("btBuy", payWallFull.transform, pf.UnlockWithInAppPurchase).transform);
		Kit.Button("btOpenStore", payWallFull.transform, pf.OpenFullGameInStore);
		Kit.Button("btClose", payWallFull.transform, pf.ClosePayWall);

		PayWall pw = payWall.GetComponent<PayWall>();
		Transform p = payWall.transform;
		pw.Token = "LEVEL5_UNLOCKED";
		pw.Label_NumStars = Kit.Label("NumStars", p);
		// The labels start with 9 required stars and 5000 required coins.
		pw.Label_Required_NumStars = Kit.Label("RequiredStars", p, "9");
		pw.Label_NumCoins = Kit.Label("NumCoins", p);
		pw.Label_Required_Coins = Kit.Label("RequiredCoins", p, "5000");
		pw.Label_NumLevels = Kit.Label("NumLevels", p);
		pw.Label_Required_Levels = Kit.Label("RequiredLevels", p);
		// The first four entries of levels are the required levels.
		pw.RequiredLevels = levels.Take(4).ToArray();
		// The exit effect hides the pay wall only when a script calls Execute.
		pw.ExitEffect = Kit.Go(Kit.Obj("Exit", p), payWall, null, false);
		// A click runs UnlockWithCoins; the move to the store waits for a script to execute it.
		Kit.Go(Kit.Button("btUnlockCoins", p, pw.UnlockWithCoins), payWall, store, false);
		Kit.Button("btClose", p, pw.ClosePayWall);
		foreach (GameObject popup in new[] { payWall, payWallFull }) PopIn(popup);
	}

	// Pop-ups grow and fade in each time they open (their exit transitions fade them out).
	static void PopIn(GameObject popup)
	{
		TweenScale grow = popup.AddComponent<TweenScale>();
		// The pop-up grows from 0.8 scale and fades in from alpha 0, both over 0.3 s;
		// ResetTweenOnEnable replays both each time it opens.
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
		// The fade sprite is black and starts hidden.
		stm.FadeBlack.color = Color.black;
		stm.FadeBlack.gameObject.SetActive(false);

		SocialManager sm = Kit.Add<SocialManager>("SocialManager", ui);
		// Both processing transitions wait for a script: one shows the processing screen and the
		// other hides it.
		sm.Transition_ProcessingFb = Kit.Go(Kit.Obj("ToProcessing", sm.transform), null, processingFb, false);
		sm.Transition_ExitProcessingFb = Kit.Go(Kit.Obj("FromProcessing", sm.transform), processingFb, null, false);

		// Messages: a clash mob's result and the rate-5-stars request.
		NotificationsManager nm = Kit.Add<NotificationsManager>("Notifications", ui);
		nm.MsgClashMobCompleted = Message("ClashMobCompleted", nm.transform);
		// Message makes Message/Bottom/btOne, so these Find paths exist; a Coins label is added
		// under that button.
		Kit.Label("Label Coins", Kit.Obj("Coins", nm.MsgClashMobCompleted.transform.Find("Message/Bottom/btOne")).transform);
		// On the completed message, btOne collects the reward.
		nm.MsgClashMobCompleted.transform.Find("Message/Bottom/btOne").GetComponent<UIButton>().onClick.Add(new EventDelegate(nm.CollectRewardFromClashMobMessage));
		nm.MsgClashMobFailed = Message("ClashMobFailed", nm.transform);
		// On the failed message, btOne only closes it.
		Close(nm.MsgClashMobFailed.transform.Find("Message/Bottom/btOne"), nm.MsgClashMobFailed);
		nm.MsgRate_5_Stars = Message("Rate5Stars", nm.transform);
		UIButton rate = Kit.Button("btRate", nm.MsgRate_5_Stars.transform.Find("Message/Bottom"), nm.Execute_Rate_5_Stars);
		// Rating runs Execute_Rate_5_Stars and closes the message, while btOne just closes it.
		Close(rate, nm.MsgRate_5_Stars);
		Close(nm.MsgRate_5_Stars.transform.Find("Message/Bottom/btOne"), nm.MsgRate_5_Stars);

		DialogBox db = Kit.Add<DialogBox>("DialogBox", ui);
		// The dialog starts hidden, and both OK and Cancel only hide it.
		db.oDialogBox = Kit.Obj("Dialog", db.transform, false);
		Transform note = Kit.Obj("NoteBook", Kit.Obj("Anchor", db.oDialogBox.transform).transform).transform;
		Kit.Label("Label", note);
		Close(Kit.Button("btOk", note), db.oDialogBox);
		Close(Kit.Button("btCancel", note), db.oDialogBox);

		LoginBox lb = Kit.Add<LoginBox>("LoginBox", ui);
		// The login box starts hidden and is given the main menu screen.
		lb.oLoginBox = Kit.Obj("Box", lb.transform, false);
		lb.MainMenuScreen = mainMenu;
		Kit.Button("btLogin", lb.oLoginBox.transform, lb.CheckDataAndLog);

		CustomCursor cursor = Kit.Add<CustomCursor>("Cursor", Kit.Obj("CursorLayer", ui).transform);
		Kit.Audio(cursor.gameObject, 0.5f);
		// The cursor's step prefab uses the Cursor sprite.
		cursor.SpritePrefab = Kit.Prefab("CursorStep").AddComponent<UISprite>().transform;
		cursor.SpritePrefab.GetComponent<UISprite>().spriteName = "Cursor";

		// Beside the UI: the music and the store (which keeps itself across loads).
		GameObject music = Kit.Obj("Music");
		AudioSource src = Kit.Audio(music, 120f);
		// A 120 s clip that loops and plays on awake; the volume controller is given this source.
		src.loop = src.playOnAwake = true;
		music.AddComponent<VolumeController>().MusicSrc = src;
		// The store object sits at the scene root, outside the UI.
		Kit.Obj("Store").AddComponent<Store>();
	}

	static GameObject Message(string name, Transform parent)
	{
		// Each message starts inactive and holds a Title label and a btOne button under
		// Message/Bottom, the paths that BuildManagers looks up.
		GameObject go = Kit.Obj(name, parent, false);
		Transform bottom = Kit.Obj("Bottom", Kit.Obj("Message", go.transform).transform).transform;
		Kit.Label("Title", bottom);
		Kit.Button("btOne", bottom);
		return go;
	}
}
