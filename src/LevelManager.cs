/*
 * Toggles level effects: the storm tide on and off, rain with lightning together, and the plane
 * on. Other scripts reach it through instance, set in Awake.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    public GameObject StormTide;
    public GameObject Rain;
    public GameObject Lightning;
    public GameObject Plane;

    void Awake()
    {
        instance = this;
    }

    public void StormTideOn()
    {
        StormTide.SetActive(true);
    }

    public void StormTideOff()
    {
        StormTide.SetActive(false);
    }

    public void TurnONLightningEffect()
    {
        Rain.SetActive(true);
        Lightning.SetActive(true);
    }

    public void OffLightningEffect()
    {
        Rain.SetActive(false);
        Lightning.SetActive(false);
    }

    public void PlaneTakeOff()
    {
        Plane.SetActive(true);
    }
}
