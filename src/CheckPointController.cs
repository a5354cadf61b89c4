/*
 * Saves this object's name as the current level's checkpoint when the Player enters, skipping it
 * when MenuManager is missing or crashed.
 */
using UnityEngine;

public class CheckPointController : MonoBehaviour {


    void OnTriggerEnter(Collider other)
    {
         if (MenuManager.Instance == null || MenuManager.Instance._Crashed)
            return;
        if (other.CompareTag("Player")) {
			PlayerPrefs.SetString("CheckPoint"+MenuManager.Instance._LevelNumber,gameObject.name);
			PlayerPrefs.Save ();
        }
    }
}
