/*
 * Spins the object each frame by per-axis speeds scaled by frame time; ResetPosition restores the
 * rotation saved in Start.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {
    public int x_speed;
    public int y_speed;
    public int z_speed;
    Quaternion current_rotation;

    void Start() {
        current_rotation = transform.rotation;
    }

    void Update() {
        transform.Rotate(x_speed * Time.deltaTime, y_speed * Time.deltaTime, z_speed * Time.deltaTime);
    }

    public void ResetPosition() {
        transform.rotation = current_rotation;
    }
}
