/*
 * A trigger that fires once when a wheel enters while the parent body is kinematic. It tweens
 * Rotateobject on the configured axis, makes the parent body dynamic and turns off another
 * collider. When "Flashend" enters, it freezes the parent again, disables its own trigger,
 * detaches the circle child and tweens it locally to x = 330, then hides Group2.
 */
using UnityEngine;

public class Grouprotater : MonoBehaviour {

	public GameObject Rotateobject;
	public  GameObject Rotaterparent;
	public string Axis; 
	public float Timetofinish;
	public float Rotvalue;
	public GameObject Group1;
	public GameObject Group2;
	public GameObject Diablecollidergrp;
	GameObject childcircle;

	void  Start (){
		// Group1 must contain "Circle" with a child "circleround", or this line throws.
		childcircle = Group1.transform.Find("Circle").transform.Find("circleround").gameObject;

	}
	void  OnTriggerEnter ( Collider col  ){

		// Once the wheel branch clears isKinematic, it cannot run again until the Flashend branch
		// sets the flag back.
		if(Rotaterparent.GetComponent<Rigidbody>().isKinematic)
		{
			if( col.gameObject.name == "front wheel" || col.gameObject.name == "rear wheel")
			{
				
				iTween.RotateTo(Rotateobject,iTween.Hash(Axis ,Rotvalue,"time", Timetofinish,"easeType","easeInExpo"));
				Rotaterparent.GetComponent<Rigidbody>().isKinematic = false;
				Diablecollidergrp.transform.GetComponent<Collider>().enabled=false;
				print(" nop fo time" );

			}
		}
		if(col.gameObject.name=="Flashend" )
		{
			Rotaterparent.GetComponent<Rigidbody>().isKinematic=true;
			GetComponent<Collider>().enabled=false;
			childcircle.transform.parent=null;
			iTween.RotateTo(childcircle, iTween.Hash("x" ,330, "islocal",true,"time", 1,"easeType","easeInExpo"));
			Group2.SetActive(false);
		}


	}
        



}
