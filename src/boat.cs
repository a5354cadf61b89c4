/*
 * Each frame, converts the steering wheel's angle and the vertical input axis into a yaw torque
 * and a forward push on the attached Rigidbody.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class boat : MonoBehaviour
{
    private Rigidbody rbody;
    public SteeringWheel _steerControl;

    public float turnSpeed = 1000f;
    public float accellerateSpeed = 1000f;
    // Use this for initialization
    void Start()
    {
        rbody = GetComponent<Rigidbody>( );
    }

    // Update is called once per frame
    void Update()
    {

        float steerAngle = _steerControl.GetAngle( );
        float moveInput = CrossPlatformInputManager.GetAxis("Vertical");
        // Torque acts about the Y axis only; e.g. angle 0.5, turnSpeed 1000, deltaTime 0.02 gives
        // 10.
        rbody.AddTorque(0, steerAngle*turnSpeed*Time.deltaTime, 0);
        // Force follows the boat's current facing; negative input pushes it backward.
        rbody.AddForce(transform.forward * moveInput * accellerateSpeed * Time.deltaTime);

    }
}
