/*
 * When the front wheel hits this object, tweens Fallobj to Value on the axis named by Axis and
 * Gear to -90 on y, both over timetofinish seconds.
 */
using UnityEngine;

public class Falloncollision: MonoBehaviour {


    public GameObject Fallobj;
    public GameObject Gear;

    /// <summary>
    /// Used as the iTween hash key, e.g. "z" with Value 90 turns Fallobj to 90 degrees on z.
    /// </summary>
    public string Axis;
    public float Value;
    public float timetofinish = 2f;
    // Use this for initialization
    void Start () {

    }
	
	void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name == "front wheel")
        {
            iTween.RotateTo(Fallobj.gameObject, iTween.Hash(Axis, Value, "time", timetofinish, "easetype", "easeoutbounce"));
            iTween.RotateTo(Gear.gameObject, iTween.Hash("y", -90 , "time", timetofinish, "easetype", "easeoutexpo"));
        }
    }
}
