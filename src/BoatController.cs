/*
 * Drives a boat's thrust, steering, motor visuals and engine pitch, and reacts to collisions and
 * triggers for the player or an AI boat. Update chooses inputs: for the player, the vertical axis
 * and the steering wheel angle; for an AI boat, full throttle and steering toward the next
 * waypoint. Update stores them through setInputs, and FixedUpdate reads them to ramp the shared
 * accel value and apply force and torque. For the player, collisions and named triggers drive
 * damage, pickups, tutorials and level events through singleton managers. Several follow-up steps
 * run later through Invoke by method name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
public class BoatController : MonoBehaviour
{

	[SerializeField] private bool m_enableAudio = true;
	[SerializeField] private List<GameObject> m_motors;
	[SerializeField] private AudioSource m_boatAudioSource;
	[SerializeField] private float m_boatAudioMinPitch = 0.4f;
	[SerializeField] private float m_boatAudioMaxPitch = 1.2f;

	public bool isPlayer; 

	private float m_verticalInput = 0.0f;
	private float m_horizontalInput = 0.0f;
	private Rigidbody m_rigidbody = null;

	private Vector2 m_androidInputInit;
	[SerializeField] public float m_FinalSpeed = 100f;
	[SerializeField] public float m_InertiaFactor = 0.005f;
	[SerializeField] public float m_turningFactor = 2f;
	[SerializeField] public float m_accelerationTorqueFactor = 35f;
	[SerializeField] public float m_turningTorqueFactor = 35f;
	private float accel;
	private float accelBreak;
	public GameObject[] wayPoint = new GameObject[5];
	public Material particleMat;
	public Material reverseParticleMat;
	public GameObject blastEffect;
	public bool isBuoy;
	float steering;
	float speedTemp;
	int index;

	void Start()
	{
		m_rigidbody = GetComponent<Rigidbody>();
		// Reverse thrust is capped at 30% of top speed, so with 100 the floor is -30.
		accelBreak = m_FinalSpeed * 0.3f;
		// The player's forward wake starts fully transparent, and FixedUpdate then sets its alpha
		// from accel.
		if (isPlayer) {
			particleMat.SetColor ("_TintColor", new Color (1, 1, 1, 0));
		}
	}

	bool onlyOnce;
	public int starCount;

	void Update()
	{
		if (isPlayer) {
			setInputs (CrossPlatformInputManager.GetAxis ("Vertical"), SteeringWheel.instance.GetAngle ());
		}
		else {
			// Within 15 units of the current waypoint the AI moves on to the next one, and after
			// the last it wraps to 0. With 5 waypoints, index 4 becomes 0.
			if (Vector3.Distance (transform.position, wayPoint [index].transform.position) < 15f) {
				if (wayPoint.Length - 1 != index) {
					index++;
				} else {
					index = 0;
				}
			}
			Vector3 localTarget = transform.InverseTransformPoint (wayPoint [index].transform.position);
			// The target's sideways offset divided by its distance gives a value from -1 to 1: 0
			// when the target is straight ahead and 1 when it is fully to the right.
			steering = localTarget.x / localTarget.magnitude;
			setInputs (1.0f, steering);
		}
	}

	public GameObject _Particle;
	public GameObject _crackers;
	public GameObject _fuelParticle;
    void OnDisable()
    {
        Debug.Log("OnDisable>>>>");
        // Fades the wake from 1 to 0 over 2 seconds, and iTween calls alphaValue by name on each
        // step. This runs whenever the component is disabled, including in the AI crash branch of
        // OnCollisionEnter.
        iTween.ValueTo(gameObject,iTween.Hash("from", 1,"to",0,"time",2,"onupdatetarget",gameObject,"onupdate","alphaValue","easetype",iTween.EaseType.easeOutQuad));
    }

    void alphaValue(float newValue)
    {
        particleMat.SetColor("_TintColor", new Color(1, 1, 1, newValue));

    }

	void resetOnlyOnceValue(){
		onlyOnce = false;
	}

	/// <summary>
	/// Update calls this every frame for both the player and the AI. FixedUpdate only reads the
	/// stored values.
	/// </summary>
	public void setInputs (float iVerticalInput, float iHorizontalInput)
	{
		m_verticalInput = iVerticalInput;
		m_horizontalInput = iHorizontalInput;
	}

	void FixedUpdate()
	{
		if (isPlayer) {
			// The wake alpha follows accel as a fraction of top speed, so accel 50 of 100 gives
			// 0.5. When accel is negative, the reverse material takes the absolute fraction
			// instead.
			if (accel / m_FinalSpeed > 0f) {
				particleMat.SetColor ("_TintColor", new Color (1, 1, 1, accel / m_FinalSpeed));
			} else {
				reverseParticleMat.SetColor ("_TintColor", new Color (1, 1, 1, 1 * Mathf.Abs(accel / m_FinalSpeed)));
			}
		}
		if (m_verticalInput > 0) {
			if (accel < m_FinalSpeed) {
				// Each step adds FinalSpeed × InertiaFactor (100 × 0.005 = 0.5) and then scales by
				// the input. At input 1, accel climbs 0.5 per step up to 100. At input 0.5, accel
				// settles where a = (a + 0.5) × 0.5, which is 0.5.
				accel += m_FinalSpeed * m_InertiaFactor;
				accel *= m_verticalInput;
			}
		} else if (m_verticalInput == 0) {
			// With no input, accel moves 0.5 per step back toward zero from either side.
			if (accel > 0f) {
				accel -= m_FinalSpeed * m_InertiaFactor;
			}
			if (accel < 0f) {
				accel += m_FinalSpeed * m_InertiaFactor;

			}
		} else if (m_verticalInput < 0) {
			// Braking steps at twice the rate, 1.0 per step, and stops once accel reaches
			// -accelBreak. From 0 it lands exactly on -30.
			if (accel > -accelBreak) {
				accel -= m_FinalSpeed * m_InertiaFactor*2;
			}

		}
		m_rigidbody.AddRelativeForce(Vector3.forward*accel);
		// Pitch torque comes from throttle (input 1 gives -35 on x). Yaw comes from steering times
		// turningFactor, and roll from steering times -turningTorqueFactor.
		m_rigidbody.AddRelativeTorque(m_verticalInput * -m_accelerationTorqueFactor, m_horizontalInput * m_turningFactor, m_horizontalInput * -m_turningTorqueFactor);

		if (m_motors.Count > 0)
		{
			float addAngle = 0f;
			float maxAngle = 70f;
			// Steering of 0.5 turns the motors to -35 degrees, mirroring the input.
			addAngle = -m_horizontalInput * maxAngle;

			for (int i = 0; i < m_motors.Count; i++)
			{
				float curAngle = m_motors[i].transform.localEulerAngles.y;
				// Local Euler angles come back in 0–360, so 350 becomes -10. This makes the Lerp
				// take the short way to the target.
				if (curAngle > 180f)
				{
					curAngle -= 360f;
				}
				// Time.deltaTime is the fixed step here, so at 0.02 each motor moves 20% of the
				// remaining angle per step.
				float angle = Lerp(curAngle, addAngle, Time.deltaTime * 10);
				m_motors[i].transform.localEulerAngles = new Vector3(m_motors[i].transform.localEulerAngles.x, angle, m_motors[i].transform.localEulerAngles.z);
			}
		}
		if (m_enableAudio)
		{
			// apply power on the audio output
			if (m_boatAudioSource != null)
			{
				// Pitch scales with throttle magnitude, is reduced to 70% in reverse and never
				// drops below the minimum. Full reverse gives 1.2 × 0.7 = 0.84, and input 0.2
				// gives 0.24, which is raised to 0.4.
				float curPitch = m_boatAudioMaxPitch * Mathf.Abs(m_verticalInput);
				if (m_verticalInput < 0)
				{
					curPitch *= 0.7f;
				}
				if (curPitch < m_boatAudioMinPitch)
				{
					curPitch = m_boatAudioMinPitch;
				}
				// A factor of deltaTime × 0.5 makes the audio drift slowly toward the target pitch
				// rather than jump to it.
				float pitch = Lerp(m_boatAudioSource.pitch, curPitch, Time.deltaTime * 0.5f);
				m_boatAudioSource.pitch = pitch;
			}
		}
	}
	static float Lerp(float from, float to, float value)
	{
		// Interpolates between /from/ and /to/ with /value/ between 0.0f and 1.0f.
		if (value < 0.0f)
			return from;
		else if (value > 1.0f)
			return to;
		// Only out-of-range values are clamped, so 0.25 from 0 to 8 gives 2.
		return (to - from) * value + from;
	}
	void OnCollisionEnter(Collision other) {
		 
		if (isPlayer) {
			// The first contact point places the hit particle, which is parented to the boat.
			CreateParticleOnCollision(other.contacts[0].point);
			var contactPoint = new GameObject();
			contactPoint.transform.position = other.contacts [0].point;
			contactPoint.transform.parent = this.transform;
			// The tag picks the damage amount passed to damageControl. Heavier hits also recentre
			// both view scrollbars and raise drag to slow the boat.
			if (other.gameObject.tag == "Bouy") {
				Destroy (other.gameObject);
				IngameUiManager.instance.damageControl (0.2f);
				SoundManager.instance.PlayOneShot (SoundManager.Sounds.BOXFALL);
			} 
			else if (other.gameObject.tag == "Ai") {
				IngameUiManager.instance.damageControl (0.4f);
				IngameUiManager.instance.MainViewScroll.GetComponent<InputAxisScrollbar> ().HandleInput (0.5f);
				IngameUiManager.instance.MainViewScroll.GetComponent<Scrollbar> ().value = 0.5f;
				IngameUiManager.instance.CabinViewScroll.GetComponent<Scrollbar> ().value = 0.5f;
				SoundManager.instance.PlayOneShot (SoundManager.Sounds.DASH);
				this.GetComponent<Rigidbody>().drag = 5f;
			} 
			else if (other.gameObject.tag == "smallAi") {
				IngameUiManager.instance.damageControl (0.4f);
				SoundManager.instance.PlayOneShot (SoundManager.Sounds.DASH);
			} 
			else if (other.gameObject.tag == "ParkingArea") {
				IngameUiManager.instance.damageControl (0.3f);
				SoundManager.instance.PlayOneShot (SoundManager.Sounds.BOXFALL);
			} 
			else {
				IngameUiManager.instance.damageControl (1f);
				IngameUiManager.instance.MainViewScroll.GetComponent<InputAxisScrollbar>().HandleInput(0.5f);
				IngameUiManager.instance.MainViewScroll.GetComponent<Scrollbar>().value = 0.5f;
				IngameUiManager.instance.CabinViewScroll.GetComponent<Scrollbar>().value = 0.5f;
				this.GetComponent<Rigidbody>().drag = 10f;
				SoundManager.instance.PlayOneShot (SoundManager.Sounds.DASH);
			}
			// The contact marker object is created and destroyed within this one call.
			Destroy (contactPoint);
		} else if (!isBuoy) {
			// An AI boat that is not a buoy disables its floating, control and collider, hides its
			// particle, and shows the crackers one second later.
			this.Invoke ("showBlast", 1);
			this.GetComponent<Boyant> ().enabled = false;
			this.GetComponent<BoatController> ().enabled = false;
			this.GetComponent<BoxCollider> ().enabled = false;
			GetComponent<BoatController>()._Particle.SetActive (false);
		}

	}

	void showBlast()
	{
		if (GetComponent<BoatController> ()._crackers) {
			GetComponent<BoatController> ()._crackers.SetActive (true);
		}
	
	}

	public void offstar()
	{
		// Runs 0.15 seconds after onflashstar and uses the same starCount index, then advances it.
		// Both therefore target the star that was just collected.
		IngameUiManager.instance.starflash[starCount].enabled=false;
		IngameUiManager.instance.starObj[starCount].SetActive (true);
		starCount++;
	}
	public void onflashstar()
	{
		IngameUiManager.instance.star.enabled = false;
		IngameUiManager.instance.starflash[starCount].enabled = true;
	}

	public void onFuelFlashBar()
	{
		// Invoked 0.6 seconds after a fuel pickup, once the fuel icon tween has reached the bar.
		IngameUiManager.instance.fuelObj.enabled=false;
		IngameUiManager.instance.Refueling ();
	}
	void OnTriggerEnter(Collider other) {
		// For Coin detection 
		if (other.gameObject.tag == "Medal" && isPlayer) {
			CreateParticleOnCollisionCoin (other.transform.position);
			IngameUiManager.instance.coins += 100;
			Destroy (other.gameObject);
			Debug.Log ("in medal");
			IngameUiManager.instance.star.enabled = true;
			IngameUiManager.instance.star.gameObject.transform.localPosition = Vector3.zero;
			// The star pops to 3× scale, shrinks back from 0.5 seconds, and moves to the tray slot
			// for the current starCount.
			iTween.ScaleTo(IngameUiManager.instance.star.gameObject,iTween.Hash("x",3,"y",3,"islocal",true,"delay",0,"time",0.5f,"easetype",iTween.EaseType.spring));
			iTween.ScaleTo(IngameUiManager.instance.star.gameObject,iTween.Hash("x",0.1,"y",0.1,"islocal",true,"delay",0.5f,"time",0.5f,"easetype",iTween.EaseType.spring));
			iTween.MoveTo(IngameUiManager.instance.star.gameObject, iTween.Hash("y", IngameUiManager.instance.starTray[starCount].transform.localPosition.y, "x", IngameUiManager.instance.starTray[starCount].transform.localPosition.x, "islocal", true, "time", 0.5f, "delay", 0.4));
			SoundManager.instance.PlayOneShot (SoundManager.Sounds.CHUNG);
			this.Invoke ("onflashstar",0.6f);
			this.Invoke ("offstar",0.75f);
		}
		//For Fuel detection
		if (other.gameObject.tag == "Fuel" && isPlayer) {
			CreateParticleOnCollisionFuel (other.transform.position);
			Destroy (other.gameObject);
			IngameUiManager.instance.fuelObj.enabled = true;
			IngameUiManager.instance.fuelObj.gameObject.transform.localPosition = new Vector3 (398, 306.5f);
			iTween.ScaleTo(IngameUiManager.instance.fuelObj.gameObject,iTween.Hash("x",-0.3,"y",-0.3,"islocal",true,"delay",0,"time",0.3f,"easetype",iTween.EaseType.spring));
			iTween.ScaleTo(IngameUiManager.instance.fuelObj.gameObject,iTween.Hash("x",0.1,"y",0.1,"islocal",true,"delay",0.4f,"time",0.3f,"easetype",iTween.EaseType.spring));
			SoundManager.instance.PlayOneShot (SoundManager.Sounds.COLLECTIBLE);
			iTween.MoveTo(IngameUiManager.instance.fuelObj.gameObject, iTween.Hash("y", IngameUiManager.instance.fuelBar.transform.localPosition.y,"x",IngameUiManager.instance.fuelBar.transform.localPosition.x, "islocal", true, "time", 0.5f,"delay",0.4));
			this.Invoke ("onFuelFlashBar",0.6f);
		}

		// These triggers match by object name, not tag. Most disable their collider or destroy
		// themselves so they fire only once.
		if (isPlayer) {
			if (other.gameObject.name == "TideOn") {
				LevelManager.instance.StormTideOn ();
				other.gameObject.GetComponent<BoxCollider> ().enabled = false;
			}
			if (other.gameObject.name == "TideOff") {
				LevelManager.instance.StormTideOff ();
				other.gameObject.GetComponent<BoxCollider> ().enabled = false;
			}
			if (other.gameObject.name == "RainOff") {
				LevelManager.instance.OffLightningEffect ();
				other.gameObject.GetComponent<BoxCollider> ().enabled = false;
			}
			if (other.gameObject.name == "RainON") {
				LevelManager.instance.TurnONLightningEffect ();
				other.gameObject.GetComponent<BoxCollider> ().enabled = false;
			}
			if (other.gameObject.name == "PlaneTakeOff") {
				LevelManager.instance.PlaneTakeOff ();
				other.gameObject.GetComponent<BoxCollider> ().enabled = false;
			}
			if (other.gameObject.name == "PlaneCrash") {
				// This trigger stays enabled, so each entry schedules another explosion 10 seconds
				// later.
				Invoke ("DelayExplosion", 10f);
			}
			if (other.gameObject.name == "PlaneCrash Sound") {
				SoundManager.instance.OtherSoundSrc.clip = SoundManager.instance.otherVoiceClips [1];
				SoundManager.instance.OtherSoundSrc.Play ();
				other.gameObject.GetComponent<BoxCollider> ().enabled = false;
			}
			if (other.gameObject.name == "DestinationTrigger") {
				// The coroutine is started on the UI manager by name and receives the level number
				// minus one.
				IngameUiManager.instance.StartCoroutine ("playCaptainsArrivalVoice", LevelSelectionScript.levelIndexNo - 1);
				Destroy (other.gameObject);
			}
			if (other.gameObject.name == "StartAnimation") {
				BridgeAnimation.is_animating = true;
				// Sets the static animation flag, and StopAnimation clears it 5 seconds later.
				Invoke ("StopAnimation", 5f);
			}
			if (other.gameObject.name == "CameraHelp") {
				Destroy (other.gameObject);
				HelpManager.instance.showTutorial ("camera");
			}
			if (other.gameObject.name == "SteerHelp") {
				Destroy (other.gameObject);
				IngameUiManager.instance.camCount = 0;
				CamSwitchManager.instance.SwitchCamera ();
				HelpManager.instance.showTutorial ("steer");
			}
			if (other.gameObject.name == "RadarHelp") {
				Destroy (other.gameObject);
				HelpManager.instance.showTutorial ("radar");
				Invoke ("resumeTimeScale", 3);
			}
			if (other.gameObject.name == "StarHelp") {
				Destroy (other.gameObject);
				HelpManager.instance.showTutorial ("star");
			}
			if (other.gameObject.name == "FuelHelp") {
				Destroy (other.gameObject);
				HelpManager.instance.showTutorial ("fuel");
				Invoke ("resumeTimeScale", 5);
			}
			if(other.gameObject.name == "EyesBlink")
			{
				Destroy (other.gameObject);
				IngameUiManager.instance.screenEyesBlinkEffect ();
			}
			if (other.gameObject.name == "ParkHelp") {
				Destroy (other.gameObject);
				HelpManager.instance.showTutorial ("parking");
				PlayerPrefs.SetInt ("TutorialComplete", 1);
			}
			if (other.gameObject.name == "DestinationHelp") {
				HelpManager.instance.faded.enabled = true;
				SoundManager.instance.PlayOneShot (SoundManager.Sounds.Notification);
				IngameUiManager.instance.arrow.GetComponent<MeshRenderer> ().enabled = true;
				HelpManager.instance.destinationHelp.SetActive (true);
			}
			if(other.gameObject.name == "BreakHelp"){
				// Enables the AI boat's controller from here, so that boat starts moving only once
				// the player reaches this point.
				IngameUiManager.instance.aiBoat.GetComponent<BoatController>().enabled = true;
				Destroy (other.gameObject);
				if (HelpManager.instance)
					HelpManager.instance.showTutorial ("stop");
			}
		}
	}

	void resumeTimeScale()
	{
		// Invoked after the radar and fuel tutorials: it restores normal time and hides the fade
		// overlay.
		Time.timeScale = 1;
		HelpManager.instance.HideFaded (string.Empty);
	}
	void StopAnimation(){
		BridgeAnimation.is_animating = false;
	}
	void DelayExplosion(){
		PlaneCrashManager.instance.Explosion1.SetActive (true);

	}

	public void displayUI()
	{
		// Turns on the in-game HUD and help panels together and plays a notification.
		HelpManager.instance.faded.enabled = true;
		HelpManager.instance.starBlankTray.SetActive(true);
		HelpManager.instance.Camera.SetActive(true);
		CamSwitchManager.instance.RadarCam.gameObject.SetActive(true);
		HelpManager.instance.PauseBtn.SetActive(true);
		HelpManager.instance.Horn.GetComponent<Image>().enabled = true;
		HelpManager.instance.PauseHelp.SetActive(true);
		HelpManager.instance.DamageHelp.SetActive(true);
		SoundManager.instance.PlayOneShot (SoundManager.Sounds.Notification);
	}

	void OnTriggerStay (Collider other)
	{
		// Parking completes only while inside the "Front" trigger with accel between -10 and 10.
		// Setting isGameOver keeps the completion screen from starting again on later frames.
		if (other.gameObject.name == "Front" && !IngameUiManager.instance.isGameOver) {
			if (accel < 10f && accel > -10f) {
				IngameUiManager.instance.parking.GetComponent<MeshRenderer> ().material.SetColor ("_TintColor", new Color (0f, 1f, 0.0f, 0.3f));
				IngameUiManager.instance.StartCoroutine ("showLevelCompleteScreen");
				IngameUiManager.instance.isGameOver = true;
			}
		}
	}
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == "Front") {
			// Leaving the spot restores the cyan parking tint.
			IngameUiManager.instance.parking.GetComponent<MeshRenderer> ().material.SetColor ("_TintColor", new Color (0f, 1f, 1f, 0.3f));
		}
	}


	void CreateParticleOnCollision(Vector3 pos)
	{
		// Clones of each effect prefab are parented to the boat so they move with it.
		GameObject ClonedPart = Instantiate(_Particle);
		ClonedPart.transform.position = pos;
		ClonedPart.transform.parent = this.transform;
	}
	void CreateParticleOnCollisionCoin(Vector3 pos)
	{
		Debug.Log ("CoinEffect here>>");
		GameObject ClonedPart = Instantiate(_crackers);
		ClonedPart.transform.position = pos;
		ClonedPart.transform.parent = this.transform;
	}
	void CreateParticleOnCollisionFuel(Vector3 pos)
	{
		Debug.Log ("fuelEffect here>>");
		GameObject ClonedPart = Instantiate(_fuelParticle);
		ClonedPart.transform.position = pos;
		ClonedPart.transform.parent = this.transform;
	}
}
