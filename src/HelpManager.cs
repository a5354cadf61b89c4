/*
 * Shows tutorial steps. showTutorial dims the screen, activates every hint named after the step,
 * and for four steps activates the matching control. HideFaded removes the dimming and hides all
 * hints. Other scripts reach it through instance, set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour
{
    public static HelpManager instance;

    public GameObject Throttle;
    public GameObject Steer;
    public GameObject Break;
    public GameObject Horn;
    public GameObject Camera;
    public GameObject PauseBtn;
    public GameObject starBlankTray;
    public GameObject PauseHelp;
    public GameObject DamageHelp;
    public GameObject destinationHelp;
    public GameObject introCam;
    public GameObject SkipButton;

    // Dims the screen behind a hint.
    public Image faded;
    // A step's hint is the object named after the step ("horn", "camera", "steer", ...).
    public GameObject[] hints;

    void Awake()
    {
        instance = this;
    }

    public void showTutorial(string name)
    {
        faded.enabled = true;
        for (int i = 0; i < hints.Length; i++)
        {
            // Matching is by exact name, so a step without a hint only dims the screen, and
            // duplicates all activate.
            if (hints[i].name == name)
            {
                hints[i].SetActive(true);
            }
        }
        // These steps also bring in the control they teach.
        switch (name)
        {
            case "horn":
                Horn.SetActive(true);
                break;
            case "camera":
                Camera.SetActive(true);
                break;
            case "steer":
                Steer.SetActive(true);
                break;
            case "stop":
                Break.SetActive(true);
                break;
        }
    }

    public void HideFaded(string name)
    {
        faded.enabled = false;
        for (int i = 0; i < hints.Length; i++)
        {
            // Every hint is hidden whatever name is passed; controls already shown stay active.
            hints[i].SetActive(false);
        }
    }
}
