/*
 * Runs the in-level HUD and flow. Awake spawns the player boat chosen by the saved index and fades
 * in from black. Update drains fuel each frame and checks the fuel and damage bars. Either bar
 * reaching zero sets isGameOver and starts showLevelFailedScreen, which reads isFuelOver to choose
 * its message and effects. Coroutines play the captain's voice clips with timed subtitles, and
 * iTween value tweens call back into the fade and fuel-bar methods by name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class IngameUiManager : MonoBehaviour
{
    /// <summary>
    /// Serializable so the array can be filled in the Inspector; the voice coroutines read only
    /// element 0.
    /// </summary>
    [System.Serializable]
    public class captainsSpeech
    {
        public string[] captainsVoiceText = new string[10];
        public string[] captainsArrivalVoiceText = new string[10];

    }
    /// <summary>
    /// Only levelTime[0] is read, as the duration of the fuel-bar tween in levelTimeRemaining.
    /// </summary>
    public float[] levelTime = new float[10];
    public Image[] starflash = new Image[3];
    public GameObject[] starTray = new GameObject[3];
    public GameObject[] starObj = new GameObject[3];

    public Image fuelBar;
    public Image damageBar;

    float tempTime;
    float remainingTime;

    public GameObject levelCompleteScreen;
    public GameObject levelFailedScreen;
    public static IngameUiManager instance;

    public int time;
    public Text captainsSpeechText;
    public int camCount;


    public bool isGameOver;

    public captainsSpeech[] captainVoiceText;
    public GameObject[] Players;
    public GameObject[] UI_To_Hide;

    public Image star;

    public Scrollbar MainViewScroll;
    public Scrollbar CabinViewScroll;
    public Animator PopUpAnimator;

    public int coins;
    public int bonus_coins;
    public int total_coins;

    public GameObject blackBG;

    public Image fuelObj;
    public GameObject introCam;
    public GameObject arrow;
    public GameObject aiBoat;
    public GameObject parking;

    public void SwitchCamCount()
    {
        // Cycles 0 to 3: from 3 it goes to 4 and resets to 0.
        camCount++;
        if (camCount > 3)
        {
            camCount = 0;
        }
        CamSwitchManager.instance.SwitchCamera();
    }

    void Awake()
    {
        // The scene must contain an object named "PlayerPos", or the Instantiate calls below fail.
        playerPos = GameObject.Find("PlayerPos");

        // Loads "Player" + (index + 1), e.g. a saved index of 2 loads "Player3". GetInt returns 0
        // for a missing key, which gives "Player1". Players must be long enough for the saved
        // index.
        playerObj = Resources.Load("Player" + (PlayerPrefs.GetInt("TruckID") + 1)) as GameObject;

        if (PlayerPrefs.HasKey("TruckID"))
        {
            Players[PlayerPrefs.GetInt("TruckID")] = Instantiate(playerObj, playerPos.transform.position, playerPos.transform.rotation);
        }
        else
        {
            // Reached only when the key is absent, so GetInt gives 0 and slot 0 gets Player1.
            Players[PlayerPrefs.GetInt("TruckID")] = Instantiate(Resources.Load("Player1"), playerPos.transform.position, playerPos.transform.rotation) as GameObject;
        }
        // Fades the black overlay from alpha 1 to 0 over 2 s after a 1 s delay, through fadeOut.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 2, "delay", 1, "onupdatetarget", gameObject, "onupdate", "fadeOut", "easetype", iTween.EaseType.easeOutQuad));
    }

    public GameObject HelpObj;
    public GameObject helpColliders;

    /// <summary>
    /// Called by Invoke from Start, 1 s after a Level1 start with the tutorial already done.
    /// </summary>
    void delay()
    {
        CamSwitchManager.instance.RadarCam.gameObject.SetActive(true);
        Destroy(HelpObj);
    }

    void Start()
    {
        // Set in Start rather than Awake, so other scripts that read instance in their own Awake
        // see null or an older manager.
        instance = this;
        tempTime = Time.time;
        fuelAmount = 1;
        parking = GameObject.Find("ParkHere");

        if (GoogleMobileAdsDemoScript.instance && GoogleMobileAdsDemoScript.instance.bannerView != null)
            GoogleMobileAdsDemoScript.instance.bannerView.Destroy();
        // The intro voice starts before the tutorial checks below, on every level.
        startGame();

        if (PlayerPrefs.HasKey("TutorialComplete"))
        {
            // When the tutorial is done and the scene is Level1, this drops the intro camera,
            // shows the HUD controls and turns off the help colliders. A stored 0 changes nothing.
            if (PlayerPrefs.GetInt("TutorialComplete") == 1 && Application.loadedLevelName == "Level1")
            {
                introCam.SetActive(false);
                Invoke("delay", 1);
                HelpManager.instance.starBlankTray.SetActive(true);
                HelpManager.instance.Camera.SetActive(true);
                HelpManager.instance.Throttle.SetActive(true);
                HelpManager.instance.Steer.SetActive(true);
                HelpManager.instance.Break.SetActive(true);
                HelpManager.instance.PauseBtn.SetActive(true);
                HelpManager.instance.Horn.SetActive(true);
                helpColliders.SetActive(false);
            }
        }
        else
        {
            // Creates the key with 0 so the HasKey branch applies on later loads.
            PlayerPrefs.SetInt("TutorialComplete", 0);
        }

		SoundManager.instance.PlayOneShot(SoundManager.Sounds.INGAMEBG);
		SoundManager.instance.PlayOneShot(SoundManager.Sounds.SEASOUNDEFFECT);

    }

    public void startGame()
    {
        // levelIndexNo - 1 indexes captainsVoiceClips, so level 1 plays clip 0. It is started by
        // name so SkipIntro can stop it by name.
        StartCoroutine("playCaptainsVoice", LevelSelectionScript.levelIndexNo - 1);
    }


    public void SkipIntro()
    {
        // Stopping by string only works because startGame started the coroutine with the same
        // string.
        StopCoroutine("playCaptainsVoice");

        if (SoundManager.instance)
        {
            SoundManager.instance.captainsVoice.Stop();
        }
        captainsSpeechText.text = string.Empty;
        PopUpAnimator.SetTrigger("up");
        if (HelpManager.instance)
        {
            HelpManager.instance.showTutorial("horn");
            HelpManager.instance.introCam.SetActive(false);
        }

    }

    public void Refueling()
    {
        fuelAmount = 1;
    }


    void Update()
    {

        if (!isGameOver)
        {
            // Drains 0.005 per scaled second: from 1, the bar turns red after 140 s and empties
            // after 200 s at timeScale 1.
            fuelAmount -= 0.005f * Time.deltaTime;
            fuelBar.fillAmount = fuelAmount;
            if (fuelAmount < 0.3f)
            {
                fuelBar.color = new Color(1, 0, 0, 1);
            }
            else
            {
                fuelBar.color = new Color(1, 1, 1, 1);
            }

            if (fuelAmount <= 0)
            {
                StartCoroutine("showLevelFailedScreen");
                // isGameOver stops every later drain and check in Update.
                isGameOver = true;
                isFuelOver = true;
            }
            if (damageBar.fillAmount <= 0)
            {
                StartCoroutine("showLevelFailedScreen");
                isGameOver = true;
            }
        }


    }
    /// <summary>
    /// Fuel as a 0 to 1 fraction; Start and Refueling reset it to 1.
    /// </summary>
    private float fuelAmount = 1;


    /// <summary>
    /// Sequence: 1 s wait, beep, captainVoiceTiming seconds, popup down, 1 s, play the clip, then
    /// one subtitle line every 4 s. For example, 3 lines take 12 s. After the last line it clears
    /// the text, raises the popup and shows the horn tutorial. Only element 0 of captainVoiceText
    /// is used.
    /// </summary>
    public IEnumerator playCaptainsVoice(int speechNo)
    {
        yield return new WaitForSeconds(1f);
        SoundManager.instance.PlayOneShot(SoundManager.Sounds.BEEPSOUND);
        yield return new WaitForSeconds(captainVoiceTiming);
        PopUpAnimator.SetTrigger("down");
        yield return new WaitForSeconds(1f);
        print( SoundManager.instance);
        if (SoundManager.instance)
        {
            SoundManager.instance.captainsVoice.clip = SoundManager.instance.captainsVoiceClips[speechNo];
            SoundManager.instance.captainsVoice.Play();
        }
        for (int i = 0; i < captainVoiceText.Length; i++)
        {
            if (i == 0)
            {
                for (int j = 0; j < captainVoiceText[i].captainsVoiceText.Length; j++)
                {
                    captainsSpeechText.text = captainVoiceText[i].captainsVoiceText[j];

                    yield return new WaitForSeconds(4f);

                    if (j == captainVoiceText[i].captainsVoiceText.Length - 1)
                    {
                        captainsSpeechText.text = string.Empty;
                        PopUpAnimator.SetTrigger("up");
                        if (HelpManager.instance)
                        {
                            HelpManager.instance.showTutorial("horn");
                            HelpManager.instance.SkipButton.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    public void OnPause()
    {
        SoundManager.instance.PlayOneShot(SoundManager.Sounds.BUTTON);
        // Slows the game to 1% speed rather than stopping it, so Update fuel drain and
        // WaitForSeconds coroutines crawl on. The button cases below restore 1.
        Time.timeScale = 0.01f;
    }

    public void OnButtonClick(string btnName)
    {
        // Names not listed here do nothing; every listed case restores normal time.
        switch (btnName)
        {
            case "pHOME":
                Time.timeScale = 1f;
                SceneManager.LoadScene("Menu");
                break;

            case "pRETRY":
                Time.timeScale = 1f;
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;

            case "pNEXT":
                Time.timeScale = 1f;

                if (HelpManager.instance)
                {
                    HelpManager.instance.HideFaded(string.Empty);
                    HelpManager.instance.PauseBtn.SetActive(false);
                }
                break;
            case "pCLOSE":
                Time.timeScale = 1f;
                break;

        }
    }

    /// <summary>
    /// Same timing as playCaptainsVoice but without the beep or tutorial, using the arrival clips
    /// and arrival subtitle lines.
    /// </summary>
    public IEnumerator playCaptainsArrivalVoice(int speechNo)
    {
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(captainVoiceTiming);
        instance.PopUpAnimator.SetTrigger("down");
        yield return new WaitForSeconds(1f);
        if (SoundManager.instance)
        {
            SoundManager.instance.captainsVoice.clip = SoundManager.instance.captainsArrivalVoiceClips[speechNo];
            SoundManager.instance.captainsVoice.Play();
        }
        for (int i = 0; i < captainVoiceText.Length; i++)
        {
            if (i == 0)
            {
                for (int j = 0; j < captainVoiceText[i].captainsArrivalVoiceText.Length; j++)
                {
                    captainsSpeechText.text = captainVoiceText[i].captainsArrivalVoiceText[j];
                    yield return new WaitForSeconds(4f);

                    if (j == captainVoiceText[i].captainsArrivalVoiceText.Length - 1)
                    {
                        captainsSpeechText.text = string.Empty;
                        PopUpAnimator.SetTrigger("up");
                    }
                }
            }
        }
    }

    void levelTimeRemaining()
    {
        // Tweens from 1 to 0 over levelTime[0] seconds, calling fuelBarValue with each value.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", levelTime[0], "onupdatetarget", gameObject, "onupdate", "fuelBarValue", "easetype", iTween.EaseType.easeOutQuad));
    }

    void fuelBarValue(float newValue)
    {
        fuelBar.fillAmount = newValue;
        if (newValue < 0.3f)
        {
            fuelBar.color = new Color(1, 0, 0, 1);
        }
        else
        {
            fuelBar.color = new Color(1, 1, 1, 1);
        }
        // Exact comparison; the tween's last update delivers its "to" value of 0. Unlike Update,
        // this path does not set isGameOver.
        if (newValue == 0)
        {
            StartCoroutine("showLevelFailedScreen");
            isFuelOver = true;
        }
    }

    public IEnumerator pauseAndResumeFuelBar(float delay)
    {
        // Pauses every running iTween, the fade tweens included, for delay scaled seconds.
        iTween.Pause();
        yield return new WaitForSeconds(delay);
        iTween.Resume();
    }



    public IEnumerator showLevelCompleteScreen()
    {
        yield return new WaitForSeconds(3f);

        levelCompleteScreen.SetActive(true);
    }
    public GameObject playerObj;

    bool isFuelOver;
    public IEnumerator showLevelFailedScreen()
    {
        yield return new WaitForSeconds(1.5f);

        // Not fuel-out means the damage bar emptied, so the boat shows its blast effect and loses
        // control and buoyancy. levelFailText is set only here.
        if (!isFuelOver)
        {
            Players[PlayerPrefs.GetInt("TruckID")].GetComponent<BoatController>().blastEffect.SetActive(true);
            Players[PlayerPrefs.GetInt("TruckID")].GetComponent<BoatController>().enabled = false;
            Players[PlayerPrefs.GetInt("TruckID")].GetComponent<Boyant>().enabled = false;
            levelFailText = "Engine Burst, Leave the Ship now!!";
        }
        else
        {
            levelFailText = "Your Ship Fuel is Over!!";
        }

        // Forces the camera index to 3 before switching, then shows the fail screen 2 s later, 3.5
        // s after the start.
        instance.camCount = 3;
        CamSwitchManager.instance.SwitchCamera();
        yield return new WaitForSeconds(2f);
        levelFailedScreen.SetActive(true);
    }

    GameObject playerPos;
    public int captainVoiceTiming;
    public string levelFailText;

    public void damageControl(float damageValue)
    {
        // Image clamps fillAmount to 0..1, so 0.1 minus 0.25 gives 0, which Update then treats as
        // a failure.
        if (damageBar.fillAmount > 0)
        {
            damageBar.fillAmount -= damageValue;
        }
    }
    public void screenEyesBlinkEffect()
    {
        // Fades to black from 0 to 1 over 2 s after 1 s; fadeIn then chains a fade back out, about
        // 6 s in all.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 2, "delay", 1, "onupdatetarget", gameObject, "onupdate", "fadeIn", "easetype", iTween.EaseType.easeOutQuad));
    }
    void fadeIn(float newvalue)
    {
        blackBG.GetComponent<Image>().color = new Color(0, 0, 0, newvalue);
        // Uses >= so the chain starts on the final tween value of 1.
        if (newvalue >= 1)
            iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 2, "delay", 1, "onupdatetarget", gameObject, "onupdate", "fadeOut", "easetype", iTween.EaseType.easeOutQuad));
    }

    void fadeOut(float newvalue)
    {
        blackBG.GetComponent<Image>().color = new Color(0, 0, 0, newvalue);
    }

}
