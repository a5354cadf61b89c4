/*
 * Keeps one player view active: SwitchCamera activates only the camera at
 * IngameUiManager.instance.camCount and deactivates the others.
 */
using UnityEngine;

public class CamSwitchManager : MonoBehaviour
{
    public static CamSwitchManager instance;

    public Camera RadarCam;
    // The four views, numbered as IngameUiManager.camCount (0 to 3).
    public GameObject[] cameras;

    void Awake()
    {
        instance = this;
    }

    public void SwitchCamera()
    {
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].SetActive(i == IngameUiManager.instance.camCount);
        }
    }
}
