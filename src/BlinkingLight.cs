/*
 * Flashes the Light for 0.1 s every 5 s through Invoke calls that schedule each other; is_Odd
 * starts with a flash instead of the wait.
 */
using UnityEngine;

public class BlinkingLight : MonoBehaviour {
    public bool is_Odd;
    void Start () {
        if(is_Odd)
        {
            GetComponent<Light>().enabled = true;
            Invoke("BlinkOFF", 0.1f);
        }
        else
        {
              Invoke("BlinkON", 5f);
        }
     
    }
    void BlinkON()
    {
        GetComponent<Light>().enabled = true;
        Invoke("BlinkOFF", 0.1f);
    }
    void BlinkOFF()
    {
        GetComponent<Light>().enabled = false;
         Invoke("BlinkON", 5f);
    }
}
