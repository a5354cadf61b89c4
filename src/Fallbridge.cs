/*
 * When the object named Fallobj hits this one, removes all Rigidbody constraints from both this
 * object and Fallingobject so physics can drop them.
 */
using UnityEngine;

public class Fallbridge : MonoBehaviour {


    public Transform Fallingobject;

	// Use this for initialization
	void Start () {
	
	}

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name == "Fallobj")
        {
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            Fallingobject.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        }
    }
}
