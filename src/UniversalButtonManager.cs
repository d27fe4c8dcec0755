/*
 * Keeps one object alive across scene loads. After each scene loads, it finds that scene's buttons
 * by name and attaches their click handlers, then loads the two sound sprites from Resources and
 * shows the one that matches PlayerManager.isSoundOn. The sound button is wired in every scene.
 * MainScene adds privacy, more-apps and play buttons, MakeupScene and DressupScene add done and
 * snapshot buttons, and any other scene gets a rating button. SoundBtn and the two sprites are
 * shared state that ManageSoundBtn reads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class UniversalButtonManager : MonoBehaviour
{
    //********* CATEGORIES BUTTONS *********//
    Button SoundBtn;
    /// <summary>
    /// Set by LoadAssets and used by ManageSoundBtn to pick the image.
    /// </summary>
    Sprite SoundBtnOn;
    Sprite SoundBtnOff;
    //********* CATEGORIES BUTTONS *********//

    private void Awake()
    {
        // Keeping this object across loads keeps its sceneLoaded subscription active for every
        // later scene.
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        //Tell our 'OnLevelFinishedLoading' function to start listening for a scene change as soon as this script is enabled.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        //Tell our 'OnLevelFinishedLoading' function to stop listening for a scene change as soon as this script is disabled.
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    /// <summary>
    /// Buttons are looked up before the coroutine starts, so the ManageSoundBtn call at the end of
    /// LoadAssets works on the new scene's SoundBtn.
    /// </summary>
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        GetGameObjects();
        StartCoroutine(LoadAssets());
    }

    IEnumerator LoadAssets()
    {
        ResourceRequest CurrSprite = Resources.LoadAsync<Sprite>("Butoane/Btn_Volume_On");
        // Checks once per frame, because the request's asset is only read after isDone is true.
        while (!CurrSprite.isDone)
        {
            yield return null;
        }
        SoundBtnOn = (Sprite)CurrSprite.asset;

        // The second load starts only after the first finishes, so the two sprites load one after
        // the other.
        CurrSprite = Resources.LoadAsync<Sprite>("Butoane/Btn_Volume_Off");
        while (!CurrSprite.isDone)
        {
            yield return null;
        }
        SoundBtnOff = (Sprite)CurrSprite.asset;

        //******* Change Buttons Images ********//
        ManageSoundBtn();
        //******* Change Buttons Images ********//
    }

    void GetGameObjects()
    {
        //********* UNIVERSAL BUTTONS *********//
        SoundBtn = GameObject.Find("SoundBtn").GetComponent<Button>();
        // A click flips the shared sound flag, then refreshes the sprite and the volume to match
        // it.
        SoundBtn.onClick.AddListener(() =>
        {
            PlayerManager.isSoundOn = !PlayerManager.isSoundOn;
            ManageSoundBtn();
            AudioManager.instance.ManageSoundVolume();
        });
        //********* UNIVERSAL BUTTONS *********//

        //********* LEVEL SPECIFIC BUTTONS *********//
        if (SceneManager.GetActiveScene().name == "MainScene")
        {
            Button PrivacyBtn = GameObject.Find("PrivacyBtn").GetComponent<Button>();
            PrivacyBtn.onClick.AddListener(() =>
            {
                Application.OpenURL(PlayerManager._instance.PrivacyUrl);
            });

            Button MoreAppsBtn = GameObject.Find("MoreappsBtn").GetComponent<Button>();
            MoreAppsBtn.onClick.AddListener(() =>
            {
                Application.OpenURL(PlayerManager._instance.GameUrl);
            });

            Button PlayBtn = GameObject.Find("PlayBtn").GetComponent<Button>();
            PlayBtn.onClick.AddListener(() =>
            {
                PlayerManager._instance.LoadScene(1, true);
                AudioManager.instance.PlayClip("categorii");
                // Disabling the button after the load starts stops repeat clicks from starting
                // another load.
                GameObject.Find("PlayBtn").GetComponent<Button>().interactable = false;
            });
        }
        else if (SceneManager.GetActiveScene().name == "MakeupScene" || SceneManager.GetActiveScene().name == "DressupScene")
        {
            Button DoneBtn = GameObject.Find("DoneBtn").GetComponent<Button>();
            DoneBtn.onClick.AddListener(() =>
            {
                // While CanShowBannerAd is false, a click on Done does nothing: no sound, no scene
                // change.
                if (!BannerControl.CanShowBannerAd)
                {
                    return;
                }
                AudioManager.instance.PlayClip("categorii");
                // From MakeupScene, Done loads scene index 3. From DressupScene, it loads index 1.
                if (SceneManager.GetActiveScene().name == "MakeupScene")
                {
                    PlayerManager._instance.LoadScene(3, true);
                }
                else
                {
                    PlayerManager._instance.LoadScene(1, true);
                }

                GameObject.Find("DoneBtn").GetComponent<Button>().interactable = false;
            });

            Button SnapshotBtn = GameObject.Find("SnapshotBtn").GetComponent<Button>();
            SnapshotBtn.onClick.AddListener(() =>
            {
                AudioManager.instance.PlayClip("snapshoot");
            });
        }
        else
        {
            Button RatingBtn = GameObject.Find("RatingBtn").GetComponent<Button>();
            // The listener is added only when canShowRateBtn is true. Otherwise the button is
            // hidden.
            if (PlayerManager.canShowRateBtn)
            {
                RatingBtn.onClick.AddListener(() =>
                {
                    RateAppScript.instance.ActivateRateAppPanel();
                });
            }
            else
            {
                RatingBtn.gameObject.SetActive(false);
            }
        }
        //********* LEVEL SPECIFIC BUTTONS *********//
    }

    /// <summary>
    /// Called at the end of LoadAssets and on each sound click, so the image tracks the flag.
    /// </summary>
    void ManageSoundBtn()
    {
        if (PlayerManager.isSoundOn)
        {
            SoundBtn.GetComponent<Image>().sprite = SoundBtnOn;
        }
        else
        {
            SoundBtn.GetComponent<Image>().sprite = SoundBtnOff;
        }

        AudioManager.instance.ManageSoundVolume();
    }
}
