/*
 * Runs the main menu screen: on load it plays background music, asks the ad script for ads, fades
 * out a black overlay, slides menu panels in on staggered delays with matching pop sounds, and
 * finally shows a tap prompt. Player settings for music, controls and graphics quality live in
 * PlayerPrefs as integer codes. Each setter writes its code and then calls a Check method, which
 * reads it back and swaps the button sprites so exactly one option in each group looks selected.
 * Tapping to continue hands control to GameManager, which loads the ship selection scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuUi : MonoBehaviour {

    private enum menuStates { menuPage, settingsPage, creditsPage };
    private menuStates btnClick;
    /// <summary>
    /// Panels are addressed only by index, so the order in the inspector matters: 5 is the title, 6
    /// the tap prompt, 10 the fade overlay, 14 and 15 the credits and settings pages, and 7, 8, 9
    /// and 13 the panels that slide in.
    /// </summary>
    public GameObject[] menuUI;
    public Sprite music_ON;
    public Sprite music_OFF;
    public Sprite arrow_ON;
    public Sprite arrow_OFF;
    public Sprite steer_ON;
    public Sprite steer_Off;
    public Sprite tilt_ON;
    public Sprite tilt_OFF;
    public Sprite low_ON;
    public Sprite low_OFF;
    public Sprite medium_ON;
    public Sprite medium_OFF;
    public Sprite high_ON;
    public Sprite high_OFF;
    public GameObject MusicBtn;
    public GameObject ArrowBtn;
    public GameObject SteerBtn;
    public GameObject TiltBtn;

    public GameObject LowBtn;
    public GameObject MediumBtn;
    public GameObject HighBtn;

    public Text menu_score;

    public AudioClip pipeAudio;
    public AudioClip gearSound;
    public AudioClip title;
    private AudioSource audioSrc;

    
    void Awake()
    {
        audioSrc = GetComponent<AudioSource>();
        
        SoundManager.instance.PlayOneShot(SoundManager.Sounds.BG);
    }
	
	// Use this for initialization
	void Start () {

        if (GoogleMobileAdsDemoScript.instance)
        {
            GoogleMobileAdsDemoScript.instance.RequestInterstitial();
            GoogleMobileAdsDemoScript.instance.RequestRewardBasedVideo();
        }

        SoundManager.instance.PlayOneShot(SoundManager.Sounds.BG);
        init();
        
        // Shows the title at 3.0 seconds, after the last slide-in (delay 2.1 plus 0.4) has
        // finished.
        Invoke("showTitle", 3.0f);
	}

    void showTitle()
    {
        menuUI[5].SetActive(true);
    }
    void displayTapBtn()
    {
        menuUI[6].SetActive(true);
    }
    void init()
    {
        StartCoroutine("menuSoundEffects");
        // Tweens a value from 1 down to 0 over 3 seconds and passes each step to loaderFilling,
        // which uses it as the overlay's alpha.
        iTween.ValueTo(gameObject,iTween.Hash("from", 1, "to", 0, "time", 3, "onupdatetarget", gameObject, "onupdate", "loaderFilling", "easetype", iTween.EaseType.easeOutQuad));
        // The slide-ins start at 1.5, 1.7, 1.9 and 2.1 seconds (panels 13, 9, 8, then 7), so they
        // arrive one after another, each taking 0.4 seconds.
        iTween.MoveTo(menuUI[8],iTween.Hash("x", -571.5, "islocal", true,"delay",1.9,"time", 0.4, "easetype", iTween.EaseType.spring));
        iTween.MoveTo(menuUI[9], iTween.Hash("x", -571.42, "islocal", true, "delay", 1.7, "time", 0.4, "easetype", iTween.EaseType.spring));
        iTween.MoveTo(menuUI[7], iTween.Hash("x", -571.5, "islocal", true, "delay", 2.1, "time", 0.4, "easetype", iTween.EaseType.spring));
        iTween.MoveTo(menuUI[13], iTween.Hash("x", -571.5, "islocal", true, "delay", 1.5, "time", 0.4, "easetype", iTween.EaseType.spring));
        iTween.ScaleTo(menuUI[5], iTween.Hash("x", 1, "y", 1, "islocal", true, "delay", 0, "time", 0.3f, "easetype", iTween.EaseType.spring));
      	Invoke("displayTapBtn", 2.4f);
        InitDefaultSettings();
    }

    /// <summary>
    /// The timing matches init's tweens: pops sound at 1.5 and 1.7 seconds, like the first two
    /// slide-ins, a third at 3.2, and the tap prompt appears at 4.2. displayTapBtn also turns the
    /// prompt on at 2.4, so it is already visible by then.
    /// </summary>
    public IEnumerator menuSoundEffects()
    {
        yield return new WaitForSeconds(1.5f);
        SoundManager.instance.PlayOneShot(SoundManager.Sounds.POPUP);
        yield return new WaitForSeconds(0.2f);
        SoundManager.instance.PlayOneShot(SoundManager.Sounds.POPUP);
        yield return new WaitForSeconds(1.5f);
        SoundManager.instance.PlayOneShot(SoundManager.Sounds.POPUP);
        yield return new WaitForSeconds(1f);
        menuUI[6].SetActive(true);
        yield return 0;
    }
    public void SettingPageAnimation()
    {
        // ScaleFrom grows the page from zero up to its current scale, so the page must already
        // have its final scale when this is called.
        iTween.ScaleFrom(menuUI[15], iTween.Hash("x", 0, "y", 0, "islocal", true, "time", 0.6f, "easetype", iTween.EaseType.spring));
    }
    public void CreditPageAnimation()
    {
        iTween.ScaleFrom(menuUI[14], iTween.Hash("x", 0, "y", 0, "islocal", true, "time", 0.6f, "easetype", iTween.EaseType.spring));
    }

    /// <summary>
    /// Initializes default settings.
    /// </summary>
    void InitDefaultSettings()
    {

        // Defaults are written only once, when the FirstRun key is missing: medium quality (1),
        // arrow controls (0), music on (1), 10 levels unlocked and level 1 selected. Later
        // launches keep whatever the player changed.
        if (!PlayerPrefs.HasKey(GameEnums.FirstRun))
        {
            PlayerPrefs.SetInt(GameEnums.Quality, 1);
            PlayerPrefs.SetInt(GameEnums.Control, 0);
            PlayerPrefs.SetInt(GameEnums.TotalLevelUnlocked, 10);
            PlayerPrefs.SetInt(GameEnums.LevelSelected, 1);
            PlayerPrefs.SetInt(GameEnums.Music, 1);
            PlayerPrefs.SetInt(GameEnums.FirstRun, 1);
        }

        // Runs on every load, so the buttons always match the stored settings, even on first run.
        CheckMusic();
        CheckForQualitySettings();
        CheckForControlSettings();


        // The coin total is read using the key name that GameManager holds in TotalCoins.
        menu_score.text = PlayerPrefs.GetInt(GameManager.instance.TotalCoins).ToString();
    }

    // Update is called once per frame
    void Update () {
	
	}
    void loaderFilling(float newValue)
    {
        menuUI[10].GetComponent<Image>().color = new Color(0,0,0,newValue);
        // When the fade reaches alpha 0, the overlay is switched off as well as made transparent.
        if(newValue==0)
        {
            menuUI[10].SetActive(false);
        }
    }
    public void SwitchMusicControl()
    {

        // Any stored value other than 1, including a missing key read as 0, switches music on.
        if (PlayerPrefs.GetInt(GameEnums.Music) == 1)
        {
            PlayerPrefs.SetInt(GameEnums.Music, 0);
           
        }
        else
        {
            PlayerPrefs.SetInt(GameEnums.Music, 1);
            
        }

        CheckMusic();
    }
    void CheckMusic()
    {
        
        // For a value other than 0 or 1, the sprite is left as it is, but SoundManager is still
        // asked to recheck the music status.
        if (PlayerPrefs.GetInt(GameEnums.Music) == 1)
        {
            MusicBtn.GetComponent<Image>().sprite = music_ON;
        }
        else if (PlayerPrefs.GetInt(GameEnums.Music) == 0)
        {
            MusicBtn.GetComponent<Image>().sprite = music_OFF;

        }
        else
        {

        }

        SoundManager.instance.CheckMusicStatus();
    }
    public void CheckArrow()
    {
        // Control codes are 0 for arrow, 1 for tilt and 2 for steer. CheckForControlSettings reads
        // them back with the same numbers.
        PlayerPrefs.SetInt(GameEnums.Control, 0);
        CheckForControlSettings();
    }
    public void CheckTilt()
    {
        PlayerPrefs.SetInt(GameEnums.Control, 1);
        CheckForControlSettings();
    }
    public void CheckSteer()
    {
        PlayerPrefs.SetInt(GameEnums.Control, 2);
        CheckForControlSettings();
    }
    void CheckForControlSettings()
    {
        Debug.Log("Controls: " + PlayerPrefs.GetInt(GameEnums.Control));
        if (PlayerPrefs.GetInt(GameEnums.Control) == 0)
        {
            ArrowBtn.GetComponent<Image>().sprite = arrow_ON;
            TiltBtn.GetComponent<Image>().sprite = tilt_OFF;
            SteerBtn.GetComponent<Image>().sprite = steer_Off;
        }
        else if (PlayerPrefs.GetInt(GameEnums.Control) == 1)
        {
            ArrowBtn.GetComponent<Image>().sprite = arrow_OFF;
            TiltBtn.GetComponent<Image>().sprite = tilt_ON;
            SteerBtn.GetComponent<Image>().sprite = steer_Off;
        }
        else if (PlayerPrefs.GetInt(GameEnums.Control) == 2)
        {
            ArrowBtn.GetComponent<Image>().sprite = arrow_OFF;
            TiltBtn.GetComponent<Image>().sprite = tilt_OFF;
            SteerBtn.GetComponent<Image>().sprite = steer_ON;
        }
        else
        {
            // Any unknown control code shows the arrow button as selected, which matches the
            // first-run default.
            ArrowBtn.GetComponent<Image>().sprite = arrow_ON;
            TiltBtn.GetComponent<Image>().sprite = tilt_OFF;
            SteerBtn.GetComponent<Image>().sprite = steer_Off;
        }
    }
    void CheckForQualitySettings()
    {
        // Quality codes are 0 for low, 1 for medium and 2 for high. Only the button sprites change
        // here; the stored code is the result.
        if (PlayerPrefs.GetInt(GameEnums.Quality) == 0)
        {
            LowBtn.GetComponent<Image>().sprite = low_ON;
            HighBtn.GetComponent<Image>().sprite = high_OFF;
            MediumBtn.GetComponent<Image>().sprite = medium_OFF;
        }
        else if (PlayerPrefs.GetInt(GameEnums.Quality) == 1)
        {
            LowBtn.GetComponent<Image>().sprite = low_OFF;
            HighBtn.GetComponent<Image>().sprite = high_OFF;
            MediumBtn.GetComponent<Image>().sprite = medium_ON;
        }
        else if (PlayerPrefs.GetInt(GameEnums.Quality) == 2)
        {
            LowBtn.GetComponent<Image>().sprite = low_OFF;
            HighBtn.GetComponent<Image>().sprite = high_ON;
            MediumBtn.GetComponent<Image>().sprite = medium_OFF;
        }
        else
        {
            // An unknown quality code shows medium as selected, which matches the first-run
            // default.
            LowBtn.GetComponent<Image>().sprite = low_OFF;
            HighBtn.GetComponent<Image>().sprite = high_OFF;
            MediumBtn.GetComponent<Image>().sprite = medium_ON;
        }
    }
    public void CheckLowQuality()
    {
        PlayerPrefs.SetInt(GameEnums.Quality, 0);

        CheckForQualitySettings();
    }
    public void CheckMediumQuality()
    {
        PlayerPrefs.SetInt(GameEnums.Quality, 1);
        CheckForQualitySettings();
    }
    public void CheckHighQuality()
    {
        PlayerPrefs.SetInt(GameEnums.Quality, 2);
        CheckForQualitySettings();
    }
    /// <summary>
    /// Play the particular sound
    /// </summary>
    public void PlaySound(string sound_name)
    {
        // Only the name "BTN" plays a sound; any other string does nothing.
        switch (sound_name)
        {
            case "BTN":
                SoundManager.instance.PlayOneShot(SoundManager.Sounds.BUTTON);
                break;
        }

    }
    /// <summary>
    /// The button's name string picks the case, so it must match one of these labels exactly. An
    /// unmatched name does nothing.
    /// </summary>
    public void buttoClick(string btnName){
        switch (btnName) {
            case "TapToContinue":
                
			// Hides the tap prompt and shows panels 12 and 11 while the next scene loads.
			menuUI[6].SetActive(false);
                menuUI[12].SetActive(true);
                menuUI[11].SetActive(true);
                GameManager.buttonClick = GameManager.gameSates.upgrade;
                // The scene change runs as a coroutine on GameManager's instance rather than on
                // this menu object. It is started after the static state is set to upgrade.
                GameManager.instance.StartCoroutine(GameManager.instance.changeScene("ShipSelection"));
                SoundManager.instance.PlayOneShot(SoundManager.Sounds.POPUP);
                break;
            case "SettingsBtn":
                break;
            case "CreditsBtn":
                break;
		    case "RATE":
			// Opens the game's store page in the platform's browser or store app.
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.torletix.shipgamessimulator");
			break;
            case "SettingsBackBtn":
                break;
            case "CreditsBackBtn":
                break;
            default:break;
        }
    }
}
