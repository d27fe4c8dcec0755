using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
	//-------THE SINGLETON---------//
	public static LevelManager instance;

    [Header("Colors")]
    public Color OnColor;
    public Color GlowColor;

	[Header("Select the current scene")]
	public Scenes CurrentScene;

	//path-ul pentru a lua sprite din resources
	string currentSceneName;
	string currentButoaneSecundarePath;

	//--------BUTOANELE--------//
	[Header("Gameobjects to hide before SS")]
	public List<GameObject> Hide;
	public List<Button> MainButtons;
	public List<Button> SecondaryButtons;
	public MermaidComponent Mermaid;

	//animatorul
	Animator SecondaryButtonsAnimator;

	//-----INDEX-----//
	int currentMainButtonIndex;
	int currentSecondaryButtonIndex;

	//check if the animation is still playing
	bool isInAnimation;

	//scrollrect-ul
	ScrollRect chenar = null;
    bool firstTimeEnter = true;

    private void Awake()
    {
        instance = this;

		//setam in functie de ce scena suntem in ce loguri sa ne pregatim
		if (CurrentScene == Scenes.Makeup)
		{
			//setam indexii ,
			currentMainButtonIndex = 6;

			//path-ul de unde sa ia assetele
			currentSceneName = "Makeup/";
			currentButoaneSecundarePath = "Butoane/Makeup/butoane-makeup-secundare/";

		}else if (CurrentScene == Scenes.Dressup)
		{
			currentMainButtonIndex = 0;
			currentSceneName = "Dressup/";
			currentButoaneSecundarePath = "Butoane/Dress Up/butoane-secundare-dress-up/";
		} else if(CurrentScene == Scenes.LevelSelector)
		{
			currentMainButtonIndex = -1;
			currentSceneName = "Dressup/";
			currentButoaneSecundarePath = "null";
		}

		SecondaryButtonsAnimator = SecondaryButtons[0].transform.parent.parent.GetComponent<Animator>();
		chenar = SecondaryButtonsAnimator.transform.parent.GetComponent<ScrollRect>();
    }

	//----INITIALIZREA SCENEI----//
    void Start()
    {
		StartCoroutine(InitializeScene());
    }

	IEnumerator InitializeScene()
	{
		//------INITIALIZREA BUTOANELOR SIRENEI------//

		//Pornim de la incerestatura, 0
		for(int iter = 0; iter < PlayerManager.MermaidData[PlayerManager.SelectedMermaid].Count; iter++)
		{
			//ignoram categoriile care nu exista la sirena asta
			if (Mermaid.Images[iter] == null)
				continue;

			//Backdrop extra
			if (iter == 9)
			{
				if (PlayerManager.MermaidData[PlayerManager.SelectedMermaid][iter].Index == -1)
					//primu e -1 scateam default-ul
					Mermaid.Images[iter].color = new Color(1, 1, 1, 0);
				else
					//le ascundem pe ambele, ca dupa sa treaca doar 1
					Mermaid.Images[iter - 1].color = new Color(1, 1, 1, 0);
			}

			//SE SETEAZA GASCA
			//daca am ales default (index -1), si am default mov nimic, ne facem transparenta
			if (PlayerManager.MermaidData[PlayerManager.SelectedMermaid][iter].Index == -1 && PlayerManager.MermaidData[PlayerManager.SelectedMermaid][iter].Default == 0)
			{
				Mermaid.Images[iter].color = new Color(1, 1, 1, 0);
			}
			else
			//daca am ales default = 1, avem default-ul pe sirena a 0-a
			if (PlayerManager.MermaidData[PlayerManager.SelectedMermaid][iter].Index == -1 && PlayerManager.MermaidData[PlayerManager.SelectedMermaid][iter].Default == 1)
			{
					ResourceRequest req = Resources.LoadAsync<Sprite>(currentSceneName + iter + "   (0)");
					while (!req.isDone)
					{
						yield return null;
					}
					Mermaid.Images[iter].sprite = (Sprite)req.asset;
				
            }
			else
			//daca am ales default = 2, avem default-ul pe indexul sirenei
			if (PlayerManager.MermaidData[PlayerManager.SelectedMermaid][iter].Index == -1 && PlayerManager.MermaidData[PlayerManager.SelectedMermaid][iter].Default == 2)
			{
				ResourceRequest req = Resources.LoadAsync<Sprite>(currentSceneName + iter + "   (" + (PlayerManager.SelectedMermaid + 1) + ")");
				while (!req.isDone)
				{
					yield return null;
				}
				Mermaid.Images[iter].sprite = (Sprite)req.asset;
			}
			//daca index nu e -1 inseamna ca avem u7
			else
			{
                        // A chosen item at Index n loads "<scene>/<category> (n+1)" with one
                        // space, while defaults use three spaces before the parenthesis; e.g.
                        // category 3, Index 4 loads "Makeup/3 (5)".
                        ResourceRequest req = Resources.LoadAsync<Sprite>(currentSceneName + iter + " (" + (PlayerManager.MermaidData[PlayerManager.SelectedMermaid][iter].Index + 1) + ")");
                Debug.Log(currentSceneName + iter + " (" + (PlayerManager.MermaidData[PlayerManager.SelectedMermaid][iter].Index + 1) + ")");
						while (!req.isDone)
						{
							yield return null;
						}
						Mermaid.Images[iter].sprite = (Sprite)req.asset;
			}
		}

		//----ACTUALIZARE CARE ANUNTA CA NU MAI E NEVOIE SA ASTEPTAM LA LOAD----//
		PlayerManager.finishedLoading = true;
        
			// Short pause after loading finishes, before the transition overlay is hidden.
			yield return new WaitForSeconds(0.5f);
        

			GameObject.FindGameObjectWithTag("Tranzitie").transform.GetChild(0).gameObject.SetActive(false);
		LoadingScript.CanLoad = false;
		BannerControl.CanShowBannerAd = true;
		BannerControl.ShowBannerAd();

		if (CurrentScene == Scenes.Dressup)
		{
			MainButtons[0].transform.parent.GetComponent<Animator>().Play("MainButtonsAnimOn", 0, 0);
			yield return new WaitForSeconds(0.8f);
			MainButtons[0].transform.parent.GetComponent<Animator>().enabled = false;
		}
	}


	//-------BUTOANELE--------//

	public enum Scenes{Makeup, Dressup, LevelSelector}

	/*PRE:mainButton este indexul pentru tipul de sirena care trebuie schimbat
	 * POST:pe baza index-ului se activeaza butoanele secundare sa contina detaliile
	*/
	public void MainButtonFunction(int mainButtonIndex)
	{
		AudioManager.instance.PlayClip("categorii");
        //daca butonul dat este deja apasat, nu facem nimic
        if (currentMainButtonIndex == mainButtonIndex || isInAnimation)
		{
            if (!firstTimeEnter)
                return;//termina executia metodei
		}
		isInAnimation = true;

		//altfel schimba-l si activeaza butoanele secundare
		currentMainButtonIndex = mainButtonIndex;

        ManageMainButtons();

        // On first entry there is no open panel to slide out yet.
        if(!firstTimeEnter)
        {
            AnimatieButoaneSecundare(isOn: false);
        }

		StartCoroutine(ChangeSecundaryButtons(true));
	}


	/*PRE:secundaryButtonIndex este indexul sprite-ului pe care trebuie sa il luam din Resources si sa il punem pe butoanele secundare
	 * POST:schimba sprite-urile butoanelor secundare propriu-zise
	*/
	public void SecondaryButtonFunction(int secundaryButtonIndex)
	{
		// Tapping the already selected item clears it back to the default (Index -1), except on
		// category 8 while a category 9 backdrop is set, where it reapplies category 8 instead.
		if ((PlayerManager.MermaidData[PlayerManager.SelectedMermaid][currentMainButtonIndex].Index == secundaryButtonIndex)
            ||(currentMainButtonIndex == 4 && (PlayerManager.MermaidData[PlayerManager.SelectedMermaid][currentMainButtonIndex].Index - PlayerManager.SelectedMermaid * 12 == secundaryButtonIndex)))
        {
			if(!(currentMainButtonIndex == 8 && PlayerManager.MermaidData[PlayerManager.SelectedMermaid][currentMainButtonIndex + 1].Index > -1))
			{
				currentSecondaryButtonIndex = -1;
				ManageGlow(-1);
				ChangeArt();
				return;
			}
		}

		AudioManager.instance.PlayClip("particule");

		if(CurrentScene == Scenes.Makeup)
			ParticleManager.SpawnParticles(currentMainButtonIndex);
		else
			if (CurrentScene == Scenes.Dressup)
			ParticleManager.SpawnParticles(currentMainButtonIndex - 6);

		currentSecondaryButtonIndex = secundaryButtonIndex;

		ChangeArt();

		ManageGlow(currentSecondaryButtonIndex);
	}


	public void AnimatieButoaneSecundare(bool isOn)
	{
		//cazul in care trebuie sa le aratam
		if (isOn)
		{
			if (firstTimeEnter)
            {
                chenar.transform.parent.GetComponent<Animator>().Play("ChenarOn", 0, 0);
                firstTimeEnter = false;
            }
            SecondaryButtonsAnimator.transform.GetChild(0).localPosition = Vector3.zero;
			SecondaryButtonsAnimator.Play("ButoaneSecundareOn", 0, 0);
		}else {
			chenar.StopMovement();
			SecondaryButtonsAnimator.Play("ButoaneSecundareOff", 0, 0);
		}
	}

	/*PRE:
	 * POST:schimba imaginea de pe butoanele secundare
	*/
	public IEnumerator ChangeSecundaryButtons(bool withAnimation)
	{
		//si astept pana se pun lucrurile bine
		if (withAnimation)
		{
			// Gives the "off" animation time to play before the sprites are swapped.
			yield return new WaitForSeconds(0.15f);
		}

		//schimbarea efectiva a butoanelor
		for (int iter = 0; iter < SecondaryButtons.Count; iter++)
		{
			ResourceRequest req = Resources.LoadAsync<Sprite>(currentButoaneSecundarePath + currentMainButtonIndex + " (" + (iter + 1) + ")");
			while (!req.isDone)
			{
				yield return null;
			}
			SecondaryButtons[iter].transform.GetChild(0).GetComponent<Image>().sprite = (Sprite)req.asset;
		}

        //glow-ul
        int currSec = PlayerManager.MermaidData[PlayerManager.SelectedMermaid][currentMainButtonIndex].Index;

        if (currentMainButtonIndex == 4 && currSec != -1)
		{
			// Undo the per-mermaid block of 12 for category 4 so the glow lands on the visible
			// button.
			currSec -= PlayerManager.SelectedMermaid * 12;
		}

		ManageGlow(currSec);

		if(CurrentScene == Scenes.Dressup)
		{
			// Categories 11 and 13 use the small square grid; every other dress-up category uses
			// tall cells.
			if (currentMainButtonIndex == 11 || currentMainButtonIndex == 13)
			{
				ChangeContentSize(4);
			}
            else ChangeContentSize(2);
        }

		//si animam butoanele
		if (withAnimation)
		{
			AnimatieButoaneSecundare(true);
		}

		//astept si sa apara cu totu bine butoanele
		yield return new WaitForSeconds(0.15f);

		//da butoanelor voie sa fie interactate de jucator
		isInAnimation = false;
	}


    /*PRE:
     * POST:aplica changeImgDetails si adapteaza aici la multimea relativa a donitei
    */
	public void ChangeArt()
	{
        Debug.Log(currentSecondaryButtonIndex);

        //Hai sa hotaram cazurile speciale mai intai

        //daca vedem backdrops extra nu luam secundaryButton-ul (pentru ca oricum au -1)
        if (currentMainButtonIndex == 8)
        {
            ChangeImgDetails(PlayerManager.SelectedMermaid, 9, -1);
            Mermaid.Images[currentMainButtonIndex].color = new Color(1, 1, 1, 1);
            Mermaid.Images[currentMainButtonIndex + 1].color = new Color(1, 1, 1, 0);
        }

        if (currentMainButtonIndex == 9)
        {
            if (currentSecondaryButtonIndex >= 0)
            {
                Mermaid.Images[currentMainButtonIndex].color = new Color(1, 1, 1, 1);
                Mermaid.Images[currentMainButtonIndex - 1].color = new Color(1, 1, 1, 0);
            }
            else
            {
                Mermaid.Images[currentMainButtonIndex - 1].color = new Color(1, 1, 1, 1);
                Mermaid.Images[currentMainButtonIndex].color = new Color(1, 1, 1, 0);
            }
        }

        //indexul selectat
		int index;
		if (currentSecondaryButtonIndex > -1)
			index = currentSecondaryButtonIndex;
		else
			index = -1;

		if(currentMainButtonIndex == 4 && index > -1)
		{
			// Category 4 keeps a 12-item block per mermaid; e.g. button 3 on mermaid 2 is stored
			// as 27 and loads sprite "(28)".
			index = index + PlayerManager.SelectedMermaid*12;
		}

		ChangeImgDetails(PlayerManager.SelectedMermaid, currentMainButtonIndex, index);

		if (index == -1)
		{
			// With no item chosen, the Default setting decides whether the slot is hidden, shows
			// shared art "(0)" or shows the mermaid's own art "(mermaid+1)".
			if (PlayerManager.MermaidData[PlayerManager.SelectedMermaid][currentMainButtonIndex].Default == 0)
			{
				Mermaid.Images[currentMainButtonIndex].color = new Color(1, 1, 1, 0);
			}else
			if (PlayerManager.MermaidData[PlayerManager.SelectedMermaid][currentMainButtonIndex].Default == 1)
			{
				Mermaid.Images[currentMainButtonIndex].sprite = Resources.Load<Sprite>(currentSceneName + currentMainButtonIndex + "   (0)");
			}
			else
			if (PlayerManager.MermaidData[PlayerManager.SelectedMermaid][currentMainButtonIndex].Default == 2)
			{
				Mermaid.Images[currentMainButtonIndex].sprite = Resources.Load<Sprite>(currentSceneName + currentMainButtonIndex + "   (" + (PlayerManager.SelectedMermaid + 1) + ")");
			}
			else
			{
                Mermaid.Images[currentMainButtonIndex].sprite = Resources.Load<Sprite>(currentSceneName + currentMainButtonIndex + " (" + (index + 1) + ")");
				Mermaid.Images[currentMainButtonIndex].color = new Color(1, 1, 1, 1);
			}
		}
		else
		{
                Mermaid.Images[currentMainButtonIndex].sprite = Resources.Load<Sprite>(currentSceneName + currentMainButtonIndex + " (" + (index + 1) + ")");
				Mermaid.Images[currentMainButtonIndex].color = new Color(1, 1, 1, 1);
		}
	}


	public void ChangeContentSize(int Size)
	{
        GridLayoutGroup secondaryButtonsGridLayout = chenar.transform.GetChild(0).GetChild(0).GetComponent<GridLayoutGroup>();
        // Child offsets set for category 6 are undone before another layout is applied.
        if(secondaryButtonsGridLayout.transform.GetChild(0).GetChild(0).localPosition.y != 0)
        {
            foreach (Transform but in secondaryButtonsGridLayout.transform)
            {
                but.GetChild(0).localPosition = Vector3.zero;
            }
        }
        
		if (Size == 2)
		{
			secondaryButtonsGridLayout.padding.right = 15;
			secondaryButtonsGridLayout.padding.top = 75;

            if (currentMainButtonIndex != 6)
            {
                secondaryButtonsGridLayout.padding.bottom = 60;
            }
            else
            {
                secondaryButtonsGridLayout.padding.bottom = 90;
                secondaryButtonsGridLayout.padding.top = 60;

                foreach (Transform but in secondaryButtonsGridLayout.transform)
                {
                    but.GetChild(0).localPosition = new Vector3(0, -25, 0);
                }
            }

			
			secondaryButtonsGridLayout.cellSize = new Vector2(125, 225);
			secondaryButtonsGridLayout.spacing = new Vector2(0, 25);

            // Toggling the layout group forces it to rebuild with the new padding and cell size.
            secondaryButtonsGridLayout.enabled = false;
            secondaryButtonsGridLayout.enabled = true;

        }else{
			secondaryButtonsGridLayout.padding.right = 20;
			secondaryButtonsGridLayout.padding.top = 50;
			secondaryButtonsGridLayout.padding.bottom = 50;
			secondaryButtonsGridLayout.cellSize = new Vector2(100, 100);
			secondaryButtonsGridLayout.spacing = new Vector2(0, 30);
		}

	}

	public void ResetMakeup()
	{
		// Clears every existing category to Index -1, then reloads the scene so the artwork is
		// rebuilt from the defaults.
		for(int iter = 0; iter < Mermaid.Images.Count; iter++)
		{
			//ignoram categoriile care nu exista la sirena asta
			if (Mermaid.Images[iter] == null)
				continue;

			ChangeImgDetails(PlayerManager.SelectedMermaid, iter, -1);
		}
        if (CurrentScene == Scenes.Makeup)
        {
            PlayerManager._instance.LoadScene(2, true);
        }
        else if(CurrentScene == Scenes.Dressup)
        {
            PlayerManager._instance.LoadScene(3, true);
        }
    }

	//in functie de ce buton e apasat si ce sirena e selectata, schimba index-ul pe locatia respectiva cu noul index
	private void ChangeImgDetails(int MermaidIndex, int CategoryIndex, int index)
	{
		// Keeps the slot's Default value and replaces only the Index.
		PlayerManager.ImageDetails aux;
		aux.Index = index;
		aux.Default = PlayerManager.MermaidData[MermaidIndex][CategoryIndex].Default;
            
		PlayerManager.MermaidData[MermaidIndex][CategoryIndex] = aux;
	}


	private void ManageMainButtons()
	{
		if (MainButtons.Count == 0)
		{
			return;
		}

		foreach (Button but in MainButtons)
		{
			but.GetComponent<Image>().color = new Color(1, 1, 1, 1);
		}

		if (CurrentScene == Scenes.Dressup)
		{
			// Dress-up main buttons start at category 6, so the list position is the category
			// index minus 6.
			MainButtons[currentMainButtonIndex - 6].GetComponent<Image>().color = OnColor;
		}
	}

	public void LoadLevel(int buildIndex) {
		PlayerManager._instance.LoadScene(buildIndex, true);
	}


	//ma mai joc cu vizibilitatea pe ce obiecte ascunse si pe ce nu inainte de SS
	public static void ManageBeforeSS(bool isOn)
	{
		foreach(GameObject gameObj in instance.Hide){
			gameObj.SetActive(isOn);
		}
	}

	void ManageGlow(int ActivePos)
	{
		//resetam pe toate la transparent
		for(int i=0; i < SecondaryButtons.Count; i++)
		{
			if (i == ActivePos)
				SecondaryButtons[i].GetComponent<Image>().color = GlowColor;
			else
				SecondaryButtons[i].GetComponent<Image>().color = new Color(0, 0, 0, 0);
		}

		if (ActivePos == -1)
			return;

		// For category 8 the glow shows only while no category 9 backdrop is set; otherwise it is
		// cleared even on the active button.
		if(currentMainButtonIndex == 8)
		{
			if(PlayerManager.MermaidData[PlayerManager.SelectedMermaid][9].Index > -1)
			{
				SecondaryButtons[ActivePos].GetComponent<Image>().color = new Color(0, 0, 0, 0);
			}
		}

		if (currentMainButtonIndex == 8)
		{
			if (PlayerManager.MermaidData[PlayerManager.SelectedMermaid][9].Index == -1)
			{
				SecondaryButtons[ActivePos].GetComponent<Image>().color = GlowColor;
			}
		}
	}
}
