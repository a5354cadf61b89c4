/*
 * Rotates the object about its local z axis at rotation_factor degrees per second while
 * is_animating is set; that flag is static, so setting it once starts every instance together.
 */
using UnityEngine;

public class BridgeAnimation : MonoBehaviour{
    public static bool is_animating = false;
    public bool is_negative;
    public int rotation_factor = 10;
	void Start () {
	
	}
	
	private void StartAnimation()
    {
        is_animating = true;
    }
	void Update () {
        if(is_animating)
        {
            if(is_negative)
            transform.Rotate(0f, 0f, rotation_factor * Time.deltaTime);
            else
            transform.Rotate(0f, 0f, -1*rotation_factor * Time.deltaTime);
        }
	}
}
