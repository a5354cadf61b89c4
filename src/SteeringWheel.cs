using UnityEngine;
using UnityEngine.EventSystems;

public class SteeringWheel : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public static SteeringWheel instance;

    public float maximumSteeringAngle = 200f;
    // Degrees per second the wheel turns back to the centre once let go.
    public float wheelReleasedSpeed = 300f;

    float wheelAngle;
    float wheelPrevAngle;
    bool wheelBeingHeld;

    void Awake()
    {
        instance = this;
    }

    // -1 at full left, 1 at full right.
    public float GetAngle()
    {
        return wheelAngle / maximumSteeringAngle;
    }

    // Pointer angle about the wheel's centre in screen pixels: 0 at the top, clockwise positive.
    float PointerAngle(Vector2 position)
    {
        return Mathf.Atan2(position.x - transform.position.x, position.y - transform.position.y) * Mathf.Rad2Deg;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        wheelBeingHeld = true;
        wheelPrevAngle = PointerAngle(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        float angleNow = PointerAngle(eventData.position);
        wheelAngle = Mathf.Clamp(wheelAngle + Mathf.DeltaAngle(wheelPrevAngle, angleNow), -maximumSteeringAngle, maximumSteeringAngle);
        wheelPrevAngle = angleNow;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        wheelBeingHeld = false;
    }

    void Update()
    {
        if (!wheelBeingHeld)
        {
            wheelAngle = Mathf.MoveTowards(wheelAngle, 0f, wheelReleasedSpeed * Time.deltaTime);
        }
        transform.localEulerAngles = new Vector3(0, 0, -wheelAngle);
    }
}
