/*
 * Disables Liftbase's Loopmove at Start and enables it when an object named front wheel or rear
 * wheel enters this trigger.
 */
using UnityEngine;

public class enabellift : MonoBehaviour {

    bool isactivate;
    public GameObject Liftbase;
	// Use this for initialization
	void Start () {
        Liftbase.gameObject.GetComponent<Loopmove>().enabled = false;
	}


    void OnTriggerEnter(Collider col)
    {

        if ((col.gameObject.name == "front wheel") || (col.gameObject.name == "rear wheel"))
        {
            Liftbase.gameObject.GetComponent<Loopmove>().enabled = true;
        }
    }
}
