using UnityEngine;

public class Loopmove : MonoBehaviour
{
    public Vector3 offset = new Vector3(0, 5, 0);
    // Legs per second: 1 takes a second from the start to start + offset.
    public float speed = 1;

    Vector3 startPos;
    float timer;

    void Start()
    {
        startPos = transform.localPosition;
    }

    void Update()
    {
        // Own scaled-time timer, so the lift starts from its base when first enabled.
        timer += Time.deltaTime * speed;
        transform.localPosition = startPos + offset * Mathf.PingPong(timer, 1f);
    }
}
