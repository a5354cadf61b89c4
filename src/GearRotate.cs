using UnityEngine;

public class GearRotate : MonoBehaviour
{
    private float rotSpeed = 10f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Turns -20 degrees per second about local Z, scaled by deltaTime so the speed does not
        // depend on frame rate.
        transform.Rotate(new Vector3(0, 0, -20 * Time.deltaTime));
    }
}
