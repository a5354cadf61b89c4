/*
 * Removes itself once the tutorial is complete; otherwise it can hide faded help, self-destruct
 * after time seconds, or bob between two local positions.
 */
using UnityEngine;

public class DestroyTimed : MonoBehaviour
{
	public string dir;
	public float upPos;
	public float downPos;
	public bool isMovement;
	public	bool isDestroy;
	public	bool isfadeOut;
	public	float speed ;
	public	float time=5;

	// Use this for initialization
	void Start ()
	{
		// Destroy takes effect at frame end, so the checks below still run.
		if (PlayerPrefs.GetInt ("TutorialComplete") == 1) {
			Destroy (this.gameObject);	
		}
		if (isfadeOut)
		{
			Invoke ("callFadeOut",time);
		}
		if (isDestroy)
		{
			Destroy (this.gameObject, time);
		}
		if (isMovement)
		{
			UpwardTrend ();
		}
	}

	void callFadeOut()
	{
		HelpManager.instance.HideFaded ("");
	}

	void UpwardTrend()
	{
		// The key dir picks the axis; each leg's oncomplete starts the other, looping until
		// destroyed.
		iTween.MoveTo ( this.gameObject, iTween.Hash(dir,upPos,"islocal", true,"delay",0,"time",speed,"easetype", iTween.EaseType.linear,"oncomplete","DownwardTrend","oncompletetarget",gameObject));
	}
	void DownwardTrend()
	{
		iTween.MoveTo ( this.gameObject, iTween.Hash(dir,downPos,"islocal", true,"delay",0, "time",speed,"easetype", iTween.EaseType.linear,"oncomplete","UpwardTrend","oncompletetarget",gameObject));

	}

}
