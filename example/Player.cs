// A console player that does the engine's part: the build list, the four scenes built in code (Unity
// scenes are not written here), the frames, and taps on buttons by name. Commands come one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	/// <summary>
	/// Game time advances by this much per frame, so "wait 1" runs 1 / 0.05 = 20 frames.
	/// </summary>
	const float FrameTime = 0.05f;

	public static void Main()
	{
		Start();
		string line;
		// Reads until end of input, where ReadLine gives null, and runs each line as one command.
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	// Sets the build list and loads scene 0, as the engine does at launch.
	public static void Start()
	{
		// The order sets the build indices: 0 main menu, 1 level selector, 2 makeup, 3 dress-up.
		// The makeup scene gets categories 0 to 5 and dress-up gets 6 to 13.
		PlayerLoop.Boot(("MainScene", MainScene), ("LevelSelectScene", LevelSelectScene),
			("MakeupScene", () => Salon(LevelManager.Scenes.Makeup, 0, 6)), ("DressupScene", () => Salon(LevelManager.Scenes.Dressup, 6, 14)));
		// Boot only queues scene 0. This frame builds the scene, calls Awake and OnEnable on its
		// scripts, then calls Start on every script.
		PlayerLoop.Frame(FrameTime);
	}

	// Runs one command (click NAME, wait SECONDS, show [PREFIX]), then one frame.
	public static void Run(string line)
	{
		// Splitting at most once keeps the rest of the line, spaces included, as one argument. An
		// unknown command does nothing but still gets the frame at the end.
		string[] words = line.Trim().Split(' ', 2);
		string argument = words.Length > 1 ? words[1] : "";
		if (words[0] == "click")
		{
			// Find sees only active objects, so a hidden button, a missing one or one with
			// interactable off all print the refusal.
			Button button = GameObject.Find(argument)?.GetComponent<Button>();
			if (button != null && button.interactable)
				button.onClick.Invoke();
			else
				Console.WriteLine(argument + " can't be pressed");
		}
		else if (words[0] == "wait")
		{
			// Seconds are rounded to whole frames, so "wait 1" gives 20 frames and "wait 0.01"
			// gives 0.2, which rounds to 0. The invariant culture makes "0.5" parse the same under
			// any locale.
			for (int frames = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / FrameTime); frames > 0; frames--)
				PlayerLoop.Frame(FrameTime);
		}
		else if (words[0] == "show")
		{
			// Every object has a Transform, so this lists each active object whose name starts
			// with the prefix. An empty prefix lists them all.
			foreach (Transform shown in UnityEngine.Object.FindObjectsOfType<Transform>())
				if (shown.gameObject.name.StartsWith(argument))
					Console.WriteLine(Describe(shown.gameObject));
		}
		// Every command ends with exactly one frame, so a scene load queued by a click takes
		// effect before the next command.
		PlayerLoop.Frame(FrameTime);
	}

	// What a screen would show of an object.
	static string Describe(GameObject shown)
	{
		string text = shown.name + ":";
		Image image = shown.GetComponent<Image>();
		if (image != null)
			text += " sprite " + (image.sprite?.name ?? "none") + " " + image.color;
		Animator animator = shown.GetComponent<Animator>();
		if (animator != null)
			text += " animator " + animator.state;
		GridLayoutGroup grid = shown.GetComponent<GridLayoutGroup>();
		if (grid != null)
			text += " cell " + grid.cellSize + " padding " + grid.padding + " spacing " + grid.spacing;
		// The comparison is false when there is no Button, so only buttons switched off get the
		// note.
		if (shown.GetComponent<Button>()?.interactable == false)
			text += " not interactable";
		return text;
	}

	static GameObject Make(string name, Transform parent = null)
	{
		GameObject made = new GameObject(name);
		// The parent setter appends to the parent's child list, so creation order fixes the index
		// that GetChild uses.
		made.transform.parent = parent;
		return made;
	}

	// Every button has an Image, as in Unity.
	static Button MakeButton(string name, Action onClick = null, Transform parent = null)
	{
		GameObject made = Make(name, parent);
		// The Image goes on first, so tests and Describe can read a button's colour and sprite
		// from the same object.
		made.AddComponent<Image>();
		Button button = made.AddComponent<Button>();
		if (onClick != null)
			button.onClick.AddListener(onClick);
		return button;
	}

	static void MainScene()
	{
		GameObject manager = Make("GameManager");
		PlayerManager playerManager = manager.AddComponent<PlayerManager>();
		playerManager.PrivacyUrl = "https://example.com/privacy";
		playerManager.GameUrl = "https://example.com/games";
		manager.AddComponent<AudioSource>();
		// The clip names match the names that AudioManager.PlayClip looks up.
		manager.AddComponent<AudioManager>().Clips = new[] { "categorii", "particule", "snapshoot" }.Select(clip => new AudioClip { name = clip }).ToList();
		manager.AddComponent<UniversalButtonManager>();
		GameObject transition = Make("Transition", manager.transform);
		// PlayerManager.LoadScene finds the transition by this tag and switches on child 0, so the
		// overlay must stay its first child.
		transition.tag = "Tranzitie";
		Make("TransitionOverlay", transition.transform).SetActive(false);
		foreach (string name in new[] { "SoundBtn", "PrivacyBtn", "MoreappsBtn", "PlayBtn" })
			MakeButton(name);
	}

	static void LevelSelectScene()
	{
		MakeButton("SoundBtn");
		MakeButton("RatingBtn");
		RateAppScript rateApp = Make("RateApp").AddComponent<RateAppScript>();
		rateApp.RateAppPanel = Make("RateAppPanel", rateApp.transform);
		rateApp.RateAppPanel.SetActive(false);
		LevelSelectManager levelSelect = Make("LevelSelect").AddComponent<LevelSelectManager>();
		for (int mermaid = 0; mermaid < 4; mermaid++)
		{
			// The for variable is shared across iterations, so without this copy every lambda
			// would read its final value, 4.
			int picked = mermaid;
			MakeButton("Mermaid" + mermaid, () => levelSelect.SelectMermaid(picked));
		}
		// The level selector has no category buttons, so its 14 slots stay null and MainButtons is
		// empty.
		Level(LevelManager.Scenes.LevelSelector, new Image[14]).MainButtons = new List<Button>();
	}

	// The makeup and dress-up scenes: categories first to end-1, with a slot for each category below end.
	static void Salon(LevelManager.Scenes scene, int first, int end)
	{
		// The array has one entry per category, 0 to 13. Slots at end or above stay null, so
		// makeup fills 0 to 5 and dress-up fills all 14.
		Image[] slots = new Image[14];
		for (int category = 0; category < end; category++)
			slots[category] = Make("Slot" + category).AddComponent<Image>();
		LevelManager level = Level(scene, slots);
		level.OnColor = new Color(1, 0.5f, 0.8f, 1);
		level.GlowColor = new Color(1, 1, 0, 1);

		GameObject categories = Make("Categories");
		categories.AddComponent<Animator>();
		level.MainButtons = new List<Button>();
		// Category buttons are parented under Categories, so deactivating Categories hides them
		// all at once.
		for (int category = first; category < end; category++)
		{
			int pressed = category;
			level.MainButtons.Add(MakeButton("Category" + category, () => level.MainButtonFunction(pressed), categories.transform));
		}
		level.Hide.Add(categories);

		ParticleManager particles = Make("Particles").AddComponent<ParticleManager>();
		// List index 0 is category first. In dress-up, for example, category 9 sits at index 9 - 6
		// = 3 as Particles9.
		particles.Particles = Enumerable.Range(first, end - first).Select(category => Make("Particles" + category).AddComponent<ParticleSystem>()).ToList();

		level.Hide.Add(MakeButton("SoundBtn").gameObject);
		level.Hide.Add(MakeButton("DoneBtn").gameObject);
		level.Hide.Add(MakeButton("SnapshotBtn").gameObject);
		level.Hide.Add(MakeButton("ResetBtn", level.ResetMakeup).gameObject);
		// Build index 1 is the level selector.
		level.Hide.Add(MakeButton("BackBtn", () => level.LoadLevel(1)).gameObject);
	}

	// LevelManager with the secondary-button panel as it walks it:
	// panel > scroll view > content > grid > ItemN (the glow) > Icon (the item's picture).
	static LevelManager Level(LevelManager.Scenes scene, Image[] slots)
	{
		// The panel, its scroll view, content and grid form one chain, so hiding the panel through
		// Hide hides the whole grid.
		GameObject panel = Make("Panel");
		panel.AddComponent<Animator>();
		GameObject scroll = Make("ScrollView", panel.transform);
		scroll.AddComponent<ScrollRect>();
		GameObject content = Make("Content", scroll.transform);
		content.AddComponent<Animator>();
		GameObject grid = Make("Grid", content.transform);
		grid.AddComponent<GridLayoutGroup>();

		LevelManager level = Make("LevelManager").AddComponent<LevelManager>();
		level.CurrentScene = scene;
		level.Hide = new List<GameObject> { panel };
		level.SecondaryButtons = new List<Button>();
		for (int item = 0; item < 12; item++)
		{
			int pressed = item;
			// Items are Item0 to Item11 under the grid. Each Icon is created as the item's first
			// child, so GetChild(0) reaches it.
			Button button = MakeButton("Item" + item, () => level.SecondaryButtonFunction(pressed), grid.transform);
			Make("Icon", button.transform).AddComponent<Image>();
			level.SecondaryButtons.Add(button);
		}
		level.Mermaid = Make("Mermaid").AddComponent<MermaidComponent>();
		// The copy keeps the null entries, so a category index still lines up with its slot.
		level.Mermaid.Images = slots.ToList();
		return level;
	}
}
