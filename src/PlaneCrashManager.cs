/*
 * Exposes the explosion object through instance, set in Awake.
 */
using UnityEngine;

public class PlaneCrashManager : MonoBehaviour
{
    public static PlaneCrashManager instance;

    public GameObject Explosion1;

    void Awake()
    {
        instance = this;
    }
}
