using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using Xunit;
using static TestGame;

public class SettingsFlowTests
{
	static bool Active(string name) { return Program.Find("UI Root").transform.Find(name).gameObject.activeSelf; }

	// A new run of the host starts with the settings not yet read from PlayerPrefs.
	static void NewRun(string prefs)
	{
		PlayerPrefs.Folder = prefs;
		foreach (string f in new[] { "mGlobalVolume", "mMusicEnabled" })
			typeof(VolumeController).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, f == "mGlobalVolume" ? (object)-1f : -1);
		Program.Start();
	}

	// Volume, music on/off and language are kept across runs of the host.
	[Fact]
	public void SettingsAreKeptAcrossRuns()
	{
		string prefs = TestGame.FreshPrefs();
		try
		{
			NewRun(prefs);
			AudioSource music = Program.Find("Music").GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			Assert.Equal("English", LocalizationManager.CurrentLanguage);
			Program.Find("Options/Volume").GetComponent<UISlider>().value = 0.3f;	// the slider dragged
			Run("click btMusic", "click btLanguage");
			Assert.False(music.isPlaying);
			Assert.Equal(0.3f, AudioListener.volume, 3);

			AudioListener.volume = 1f;
			NewRun(prefs);
			music = Program.Find("Music").GetComponent<AudioSource>();
			Assert.Equal(0.3f, Program.Find("Options/Volume").GetComponent<UISlider>().value, 3);
			Assert.Equal(0.3f, AudioListener.volume, 3);
			Assert.False(music.isPlaying);
			Assert.Equal("MusicDisabled", Program.Find("btMusic").GetComponent<UISprite>().spriteName);
			Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);
			Run("click MainMenu/btBattle", "wait 1");
			Assert.Equal("MÁS PINTURA A TIEMPO", Program.Find("Modality/List/Root/Modality1").GetComponent<UILabel>().text);
			Run("click BattleSetup/btBack", "wait 1", "click btMusic", "click btLanguage");
			Assert.True(music.isPlaying);
			Assert.Equal("English", LocalizationManager.CurrentLanguage);
		}
		finally { NewRun(TestGame.FreshPrefs()); }
	}

	// Screens change by transitions with their presets (cross-fade, fade to black, none); the
	// presentation's delayed message moves on once; the banners never show UnlockGame; the web
	// button opens its address; dialog box.
	[Fact]
	public void ScreenFlowTransitionsDelayedMessageAndDialog()
	{
		TestGame.FreshPrefs();
		cSettings.ScreenToOpenAfterLoad = eMenuScenes.Presentation;
		Program.Start();
		Assert.True(Active("Presentation"));
		int fired = 0;
		Program.Find("Presentation").GetComponent<DelayedMessage>().Message.Add(new EventDelegate(() => fired++));
		Run("wait 5");
		Assert.Equal(0, fired);
		Run("wait 10");
		Assert.Equal(1, fired);
		Assert.False(Active("Presentation"));
		Assert.True(Active("MainMenu"));
		Assert.False(Active("MainMenu/Banners/UnlockGame"));
		List<string> log = new List<string>();
		Debug.Output = log.Add;
		Run("click btWeb");
		Assert.Equal(new[] { "OpenURL: http://www.studio.example" }, log);

		// Cross-fade (the default): the store comes in at once while the menu fades out.
		Run("click MainMenu/btStore");
		Assert.True(Active("Store") && Active("MainMenu") && Active("StoreBackground"));	// ObjectProxy follows the store
		Run("wait 1");
		Assert.False(Active("MainMenu"));
		Assert.Equal(1f, Program.Find("Store").GetComponent<UIPanel>().alpha);

		// Fade to black: the store goes out under the black sprite, then the menu comes in.
		Program.Find("Store/btBack").GetComponent<ScreenTransition>().Preset = ScreenTransitionManager.TransitionPreset.FadeBlack;
		Run("click Store/btBack");
		Assert.True(Active("FadeBlack"));
		Assert.False(Active("MainMenu"));
		Run("wait 1");
		Assert.False(Active("FadeBlack") || Active("Store") || Active("StoreBackground"));
		Assert.True(Active("MainMenu"));

		// None: both change in the click's frame.
		Program.Find("MainMenu/btStore").GetComponent<ScreenTransition>().Preset = ScreenTransitionManager.TransitionPreset.None;
		Run("click MainMenu/btStore");
		Assert.True(Active("Store"));
		Assert.False(Active("MainMenu"));

		// An action on the start trigger runs after its delay and enables and plays a disabled sound.
		AudioSource sound = Kit.Audio(Kit.Obj("Sound", Program.Find("UI Root")), 2f);
		sound.enabled = false;
		Kit.Switch(sound.gameObject, DelayedAction.ActivationTrigger.OnStart, 0.5f, new Object[] { sound });
		Run("wait 1");
		Assert.True(sound.enabled && sound.isPlaying);

		DialogBox.Instance.ShowDialogBox("Saved", DialogBoxOptions.OK);
		Assert.Equal("SAVED", Program.Find("Dialog/Anchor/NoteBook/Label").GetComponent<UILabel>().text);
		Assert.False(Active("DialogBox/Dialog/Anchor/NoteBook/btCancel"));
		Run("click NoteBook/btOk");
		Assert.False(Active("DialogBox/Dialog"));
	}

	// The cursor trail follows the mouse and hides when idle; in a battle the brush's direction
	// arrow takes its player's colour (humans only); billboards face the camera, shadows fade with
	// height, spins turn, floors hold, fill tweens fill, all without faults in the log.
	[Fact]
	public void VisualHelpersRunWithoutFaults()
	{
		TestGame.FreshPrefs();
		List<string> log = new List<string>();
		Debug.Output = log.Add;
		Program.Start();
		Transform cursor = Program.Find("CursorLayer/Cursor").transform;
		Run("mouse 100 100 down");
		Assert.Equal(Color.green, (Color)cursor.GetChild(1).GetComponent<UISprite>().color);
		Run("mouse 400 300 up");
		Transform layer = cursor.parent;
		Assert.Equal(20, layer.childCount);
		Assert.True(Vector3.Distance(layer.GetChild(19).localPosition, cursor.localPosition) > 100f);
		Run("wait 1");
		Assert.True(Vector3.Distance(layer.GetChild(19).localPosition, cursor.localPosition) < 1f);
		Run("wait 4");
		Assert.True(cursor.localPosition.x > 50000f && layer.GetChild(19).localPosition.x > 50000f);

		cSettings.DeSerialize("Length=30,Modality=MORE_COVER_IN_TIME,Level=US_Notebook,PowerUps=('Bomb')"
			+ ",Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=1, AI=HUMAN_1, Mesh=0, Name='P')"
			+ ",Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=5, AI=AI_NORMAL, Mesh=1, Name='CPU')");
		cSettings.SessionType = eSessionType.BATTLE;
		Engine.LoadScene("US_Notebook");
		Engine.Run(0.2f);
		foreach (cPlayer p in cGame.Players)
		{
			UISprite arrow = p.GetComponentsInChildren<UISprite>(true).First(w => w.name == "Direction");
			Assert.Equal(p.Desc.IsLocalHuman(), arrow.gameObject.activeSelf);
			Color c = p.MyColor;
			c.a = 0.5f;
			Assert.Equal(c, arrow.color);
		}

		GameObject spawned = null;
		while (spawned == null || !spawned.transform.Find("Glow").gameObject.activeSelf)	// the spawner shows its children once the HUD's circle is full
		{
			Engine.Frame();
			spawned = Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name.StartsWith("PowerUpSpawner_"));
		}
		Transform spawner = spawned.transform, board = spawner.Find("Icon"), glow = spawner.Find("Glow");
		UISprite shadow = spawner.Find("Shadow").GetComponent<UISprite>();
		spawner.position += Vector3.up;									// ConstraintToFloor puts it back
		float turned = glow.localEulerAngles.y;
		Engine.Run(0.1f);
		Vector3 toCamera = (Camera.main.transform.position - board.position).normalized;
		Assert.True(Vector3.Dot(board.forward, toCamera) > 0.99f);
		Assert.Equal(3.6f, Mathf.DeltaAngle(turned, glow.localEulerAngles.y), 1);
		Assert.Equal(0f, spawner.position.y, 3);
		Assert.Equal(0.008f, shadow.transform.position.y, 3);
		Assert.Equal(0.5f, shadow.color.a, 3);		// the spawner stands on the floor
		Assert.Equal(1f, MenuScreen_HUD.HUD.PowerUp_ProgressCircle.fillAmount, 3);	// the HUD's circle filled
		// One that turns about its own axis keeps that axis, also when it runs in depth.
		BillBoard axis = Kit.Obj("Axis").AddComponent<BillBoard>();
		axis.FollowAxis = true;
		axis.transform.position = Camera.main.transform.position + new Vector3(10, 0, 0);
		axis.transform.eulerAngles = new Vector3(0, 90, 0);
		Vector3 right = axis.transform.right;
		Engine.Frame();
		Assert.True(Vector3.Dot(axis.transform.right, right) > 0.99f);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}
}
