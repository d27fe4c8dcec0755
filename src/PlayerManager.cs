using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerManager : MonoBehaviour
{
	//-------THE SINGLETON---------//
	public static PlayerManager _instance;

	public struct ImageDetails
	{
		public int Index;
		public int Default;
	}

	//Default-ul fiecarei categorii: 0 ascuns, 1 arta comuna "(0)", 2 arta sirenei
	//0-5 makeup, 6-13 dress-up (8 backdrop, 9 backdrop extra)
	static readonly int[] CategoryDefaults = { 2, 0, 0, 1, 2, 0, 2, 0, 1, 0, 2, 0, 0, 0 };

	public static List<List<ImageDetails>> MermaidData;
	public static int SelectedMermaid = 0;
	public static int LastPlayedMermaid = -1;
	public static bool canShowRateBtn = false;
	public static bool isSoundOn = true;
	public static bool finishedLoading;

	[Header("Links")]
	public string PrivacyUrl;
	public string GameUrl;

	private void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);

		//4 sirene, fiecare cu 14 categorii, nimic ales (Index -1)
		MermaidData = new List<List<ImageDetails>>();
		for (int mermaid = 0; mermaid < 4; mermaid++)
		{
			List<ImageDetails> categories = new List<ImageDetails>();
			foreach (int categoryDefault in CategoryDefaults)
				categories.Add(new ImageDetails { Index = -1, Default = categoryDefault });
			MermaidData.Add(categories);
		}
	}

	public void LoadScene(int buildIndex, bool showTransition)
	{
		finishedLoading = false;

		// LevelManager.InitializeScene hides the transition and sets these back once the next scene is ready.
		if (showTransition)
		{
			GameObject.FindGameObjectWithTag("Tranzitie").transform.GetChild(0).gameObject.SetActive(true);
			LoadingScript.CanLoad = true;
			BannerControl.CanShowBannerAd = false;
		}

		SceneManager.LoadScene(buildIndex);
	}
}
