/*
 * Drives the game through Player's text commands and checks the scenes, statics, sprite names,
 * colours and printed lines that result. Each test gets a fresh GameTests instance. Its
 * constructor resets the PlayerManager statics that a reboot leaves alone, captures console output
 * and boots to the main scene. Helpers chain the taps and waits needed to reach the makeup or
 * dress-up scene, read components by object name, and read or write a mermaid's stored item per
 * category. GameObject.Find sees only active objects, so a null from Find means a hidden object.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics: one test at a time, each from a fresh start.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Hidden is white with alpha 0, as for a slot shown empty. NoGlow is all zero, as for an item
	/// without the glow.
	/// </summary>
	static readonly Color White = new Color(1, 1, 1, 1), Hidden = new Color(1, 1, 1, 0), NoGlow = new Color(0, 0, 0, 0);
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		// These statics keep their values across a Boot, so without this reset one test's taps
		// would carry into the next.
		PlayerManager.SelectedMermaid = 0;
		PlayerManager.LastPlayedMermaid = -1;
		PlayerManager.canShowRateBtn = false;
		PlayerManager.isSoundOn = true;
		// Redirecting Console lets Printed read the sound, particle, url and scene lines the game
		// writes.
		Console.SetOut(output);
		Player.Start();
	}

	static void Run(params string[] commands) => Array.ForEach(commands, Player.Run);
	/// <summary>
	/// Each "wait 1" gives the queued scene 20 frames to load and the transition time to clear
	/// before the next tap.
	/// </summary>
	static void ToMakeup(int mermaid) => Run("click PlayBtn", "wait 1", "click Mermaid" + mermaid, "wait 1");
	static void ToDressup() { ToMakeup(0); Run("click DoneBtn", "wait 1"); }
	static GameObject Find(string name) => GameObject.Find(name);
	static Image Image(string name) => Find(name).GetComponent<Image>();
	static Image Icon(int item) => Find("Item" + item).transform.GetChild(0).GetComponent<Image>();
	static GridLayoutGroup Grid => Find("Grid").GetComponent<GridLayoutGroup>();
	static string Scene => SceneManager.GetActiveScene().name;
	static int Stored(int mermaid, int category) => PlayerManager.MermaidData[mermaid][category].Index;
	/// <summary>
	/// The list indexer returns a copy of the struct, so a whole new value is written back with its
	/// Default kept.
	/// </summary>
	static void Store(int mermaid, int category, int index) =>
		PlayerManager.MermaidData[mermaid][category] = new PlayerManager.ImageDetails { Index = index, Default = PlayerManager.MermaidData[mermaid][category].Default };
	/// <summary>
	/// Clearing after each read makes the next read hold only what was printed since.
	/// </summary>
	string Printed() { string printed = output.ToString(); output.GetStringBuilder().Clear(); return printed; }

	[Fact]
	public void SoundButtonMutesAndUnmutes()
	{
		Run("click SoundBtn");
		Assert.False(PlayerManager.isSoundOn);
		Assert.Equal("Butoane/Btn_Volume_Off", Image("SoundBtn").sprite.name);
		Run("click PlayBtn");
		// While muted, the level-select load plays no clip, so no "sound:" line appears.
		Assert.DoesNotContain("sound:", Printed());
		Run("click SoundBtn", "click Mermaid0");
		Assert.Equal("Butoane/Btn_Volume_On", Image("SoundBtn").sprite.name);
		Assert.Contains("sound: categorii", Printed());
	}

	[Fact]
	public void MainMenuLinksOpenTheUrls()
	{
		Run("click PrivacyBtn", "click MoreappsBtn");
		string printed = Printed();
		Assert.Contains("open url: " + PlayerManager._instance.PrivacyUrl, printed);
		Assert.Contains("open url: " + PlayerManager._instance.GameUrl, printed);
	}

	[Fact]
	public void PlayLoadsTheLevelSelectorAndHidesTheTransitionOnceReady()
	{
		Run("click PlayBtn");
		Assert.Equal("LevelSelectScene", Scene);
		Assert.NotNull(Find("TransitionOverlay"));
		Run("wait 1");
		Assert.Null(Find("TransitionOverlay"));
		Assert.True(BannerControl.CanShowBannerAd);
	}

	[Fact]
	public void PickingAMermaidRemembersTheFirstAndAllowsRatingOnAnother()
	{
		ToMakeup(2);
		Assert.Equal(("MakeupScene", 2, 2), (Scene, PlayerManager.SelectedMermaid, PlayerManager.LastPlayedMermaid));
		Run("click BackBtn", "wait 1", "click Mermaid2", "wait 1");
		Assert.False(PlayerManager.canShowRateBtn);
		Run("click BackBtn", "wait 1", "click Mermaid1");
		Assert.Equal((1, 2, true), (PlayerManager.SelectedMermaid, PlayerManager.LastPlayedMermaid, PlayerManager.canShowRateBtn));
	}

	[Fact]
	public void RateButtonIsHiddenUntilAllowedThenOpensThePanel()
	{
		Run("click PlayBtn");
		Assert.Null(Find("RatingBtn"));
		PlayerManager.canShowRateBtn = true;
		Run("click Mermaid0", "wait 1", "click BackBtn", "click RatingBtn");
		Assert.NotNull(Find("RateAppPanel"));
	}

	[Fact]
	public void SceneStartDressesTheMermaidByDefaultOrChoice()
	{
		// A stored Index of 4 shows as file "(5)", one above the index. Untouched categories fall
		// back to their default: Slot0's mermaid art for mermaid 1 is "(2)", Slot1 is hidden and
		// Slot3 uses the common "(0)".
		Store(1, 2, 4);
		ToMakeup(1);
		Assert.Equal("Makeup/0   (2)", Image("Slot0").sprite.name);
		Assert.Equal(Hidden, Image("Slot1").color);
		Assert.Equal(("Makeup/2 (5)", White), (Image("Slot2").sprite.name, Image("Slot2").color));
		Assert.Equal("Makeup/3   (0)", Image("Slot3").sprite.name);
	}

	[Fact]
	public void CategoryShowsItsItemsGlowAndColour()
	{
		ToDressup();
		Store(0, 7, 5);
		Run("click Category7", "wait 1");
		// Item n's icon shows file n + 1 of the category's folder, so items 0 to 11 map to "7 (1)"
		// through "7 (12)".
		Assert.Equal(Enumerable.Range(1, 12).Select(n => "Butoane/Dress Up/butoane-secundare-dress-up/7 (" + n + ")"), Enumerable.Range(0, 12).Select(item => Icon(item).sprite.name));
		Assert.Equal(LevelManager.instance.GlowColor, Image("Item5").color);
		Assert.Equal(NoGlow, Image("Item4").color);
		Assert.Equal((LevelManager.instance.OnColor, White), (Image("Category7").color, Image("Category6").color));
		Assert.Equal("ButoaneSecundareOn", Find("Content").GetComponent<Animator>().state);
		// A second tap on the open category keeps the panel open rather than toggling it.
		Run("click Category7");
		Assert.Equal("ButoaneSecundareOn", Find("Content").GetComponent<Animator>().state);
	}

	[Fact]
	public void ItemIsShownStoredAndClearedOnASecondTap()
	{
		ToMakeup(0);
		Run("click Category3", "wait 1", "click Item4");
		// Item 4 shows file "(5)", stores 4 and plays Particles3, the effect for category 3.
		Assert.Equal(("Makeup/3 (5)", White, 4), (Image("Slot3").sprite.name, Image("Slot3").color, Stored(0, 3)));
		Assert.Contains("particles: Particles3", Printed());
		Run("click Item4");
		Assert.Equal(("Makeup/3   (0)", -1, NoGlow), (Image("Slot3").sprite.name, Stored(0, 3), Image("Item4").color));
	}

	[Fact]
	public void ResetClearsTheScenesCategoriesAndReloads()
	{
		Store(0, 7, 2);
		ToMakeup(0);
		Run("click Category3", "wait 1", "click Item4", "click Category0", "wait 1", "click Item1");
		// This read throws away the earlier output, so the next check sees only what the reset
		// printed.
		Printed();
		Run("click ResetBtn");
		Assert.All(Enumerable.Range(0, 6), category => Assert.Equal(-1, Stored(0, category)));
		// Category 7 belongs to dress-up, so a makeup reset leaves it as stored.
		Assert.Equal(2, Stored(0, 7));
		Assert.Contains("scene loaded: MakeupScene", Printed());
	}

	[Fact]
	public void DoneWaitsForTheSceneThenGoesOn()
	{
		// Done is tapped before the makeup scene has loaded, so the scene stays on makeup. After a
		// wait, Done moves on.
		Run("click PlayBtn", "wait 1", "click Mermaid0", "click DoneBtn");
		Assert.Equal("MakeupScene", Scene);
		Run("wait 1", "click SnapshotBtn", "click DoneBtn");
		Assert.Contains("sound: snapshoot", Printed());
		Assert.Equal("DressupScene", Scene);
		Run("wait 1", "click DoneBtn");
		Assert.Equal("LevelSelectScene", Scene);
	}

	[Fact]
	public void BackLoadsTheLevelSelectorBehindTheTransition()
	{
		ToMakeup(0);
		Run("click BackBtn");
		Assert.Equal("LevelSelectScene", Scene);
		Assert.NotNull(Find("TransitionOverlay"));
	}

	[Fact]
	public void BeforeSnapshotTheHideListIsHiddenThenShown()
	{
		ToMakeup(0);
		LevelManager.ManageBeforeSS(false);
		// Every name must be missing, since each ?? only moves on when Find returns null.
		Assert.Null(Find("DoneBtn") ?? Find("Panel") ?? Find("Categories"));
		LevelManager.ManageBeforeSS(true);
		Assert.NotNull(Find("DoneBtn"));
	}

	[Fact]
	public void Category4KeepsABlockOf12PerMermaid()
	{
		ToMakeup(2);
		Run("click Category4", "wait 1", "click Item3");
		// Category 4 keeps a block of 12 per mermaid. Mermaid 2 with item 3 stores 2 * 12 + 3 = 27
		// and shows file 27 + 1 = "(28)".
		Assert.Equal((27, "Makeup/4 (28)"), (Stored(2, 4), Image("Slot4").sprite.name));
		Run("click Category0", "wait 1", "click Category4", "wait 1");
		Assert.Equal(LevelManager.instance.GlowColor, Image("Item3").color);
		Run("click Item3");
		Assert.Equal(-1, Stored(2, 4));
	}

	[Fact]
	public void BackdropsHideEachOther()
	{
		ToDressup();
		Run("click Category8", "wait 1", "click Item1", "click Category9", "wait 1", "click Item2");
		Assert.Contains("particles: Particles9", Printed());
		// Choosing backdrop 9 hides slot 8, but slot 8 keeps its stored 1, which is why item 1
		// shows no glow afterwards.
		Assert.Equal((Hidden, White, 1, 2), (Image("Slot8").color, Image("Slot9").color, Stored(0, 8), Stored(0, 9)));
		Run("click Category8", "wait 1");
		Assert.Equal(NoGlow, Image("Item1").color);
		Run("click Item1");
		// Choosing the stored backdrop 8 again shows it, hides slot 9 and clears 9's stored index,
		// and item 1 regains its glow.
		Assert.Equal((White, Hidden, 1, -1), (Image("Slot8").color, Image("Slot9").color, Stored(0, 8), Stored(0, 9)));
		Assert.Equal(LevelManager.instance.GlowColor, Image("Item1").color);
	}

	[Fact]
	public void DressupGridFitsTheCategory()
	{
		ToDressup();
		Run("click Category11", "wait 1");
		Assert.Equal(new Vector2(100, 100), Grid.cellSize);
		Run("click Category6", "wait 1");
		// Category 6 uses tall 125 by 225 cells with 90 bottom padding and icons lowered to -25.
		// Category 7 sets padding to 60 and the icon back to 0.
		Assert.Equal((new Vector2(125, 225), 90, -25f), (Grid.cellSize, Grid.padding.bottom, Icon(0).transform.localPosition.y));
		Run("click Category7", "wait 1");
		Assert.Equal((60, 0f), (Grid.padding.bottom, Icon(0).transform.localPosition.y));
	}
}
