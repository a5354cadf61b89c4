/*
 * When the SpeedBoat enters this trigger, shows the throttle at once and, two seconds later, turns
 * on the rest of the driving HUD and plays a notification sound through the HelpManager,
 * CamSwitchManager and SoundManager singletons.
 */
using UnityEngine;

public class CheckCollision : MonoBehaviour {

	void Start () {
        
    }
	
	void Update () {

    }
    void OnTriggerEnter(Collider other)

    {
        if (other.gameObject.name == "SpeedBoat")
        {
            HelpManager.instance.Throttle.SetActive(true);
            // Invoke finds the method by its name string, so renaming displayUI without updating
            // this string stops the delayed call.
            Invoke("displayUI", 2);
        }
    }
    public void displayUI()
    {
        if (HelpManager.instance)
        {
            HelpManager.instance.faded.enabled = true;
            HelpManager.instance.starBlankTray.SetActive(true);
            HelpManager.instance.Camera.SetActive(true);
            CamSwitchManager.instance.RadarCam.gameObject.SetActive(true);
            HelpManager.instance.PauseBtn.SetActive(true);
            HelpManager.instance.Horn.GetComponent<UnityEngine.UI.Image>().enabled = true;
            HelpManager.instance.PauseHelp.SetActive(true);
            HelpManager.instance.DamageHelp.SetActive(true);
            SoundManager.instance.PlayOneShot(SoundManager.Sounds.Notification);
        }
    }
}
