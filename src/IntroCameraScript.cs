/*
 * Starts the HUD's blink fade, then after 3 s either swaps from camObj[0] to camObj[1], when this
 * object is named "IntroCam", or hides this object.
 */
using UnityEngine;
using System.Collections;

public class IntroCameraScript : MonoBehaviour
{
    public GameObject[] camObj = new GameObject[2];

    public void showEyesBlink()
    {
        IngameUiManager.instance.screenEyesBlinkEffect();
        StartCoroutine("switchCam");
    }

    IEnumerator switchCam()
    {
        yield return new WaitForSeconds(3f);
        if (gameObject.name == "IntroCam")
        {
            camObj[0].SetActive(false);
            camObj[1].SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
