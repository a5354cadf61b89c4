/*
 * Keeps the object on the water surface. Each frame when the ocean's first check flag is 1, it
 * sets its height to the water height there plus buoyancy; otherwise it stays at the last placed
 * position.
 */
using UnityEngine;

public class Boyant : MonoBehaviour {

	private Ocean ocean;
	public float buoyancy;
	private bool hasChoppy;
	private Vector3 oldPos;

	// Use this for initialization
	void Start () 
	{
		ocean = Ocean.Singleton; 
		if(ocean.choppy_scale > 0)
		{
			hasChoppy = true;
		}
		oldPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (ocean.canCheckBuoyancyNow [0] == 1) {
			float choppy = 0.0f;
			if (hasChoppy) {
				choppy = ocean.GetChoppyAtLocation2 (transform.position.x, transform.position.z);
			}
			// The x sample point is shifted by the choppy offset.
			float height = ocean.GetWaterHeightAtLocation2 (transform.position.x - choppy, transform.position.z) + buoyancy;
			transform.position = new Vector3 (transform.position.x, height, transform.position.z);
			oldPos = transform.position;
		} else {
			transform.position = oldPos;
		}
	}
}
