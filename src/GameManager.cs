/*
 * Keeps one GameManager alive across scene loads and exposes it through the static instance. On
 * Start it can wipe every PlayerPrefs entry, then seeds a starting coin total and five per-truck
 * values, but only when no coin key exists yet. It also offers a coroutine that loads a scene
 * after a short delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [HideInInspector]
    public string TotalCoins = "TotalCoins";
    [HideInInspector]
    public string TruckID = "TruckId";
    public static GameManager instance;

    public int totalCoinsNumber = 100000;

    public enum gameSates
    {
        menu,
        upgrade,
        leveselection,
        ingame,
        levelWin,
        levelFail,
        gameComplete
    }

    public static gameSates buttonClick;
    public bool deleteData;
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        // The latest Awake wins, so any later-created GameManager replaces instance without
        // checking for an existing one.
        instance = this;
    }
    void Start()
    {
        // Wiping first means init below finds no coin key and reseeds everything.
        if (deleteData)
        {
            PlayerPrefs.DeleteAll();
        }
        init();
    }

    void init()
    {
        if (!PlayerPrefs.HasKey(TotalCoins))
        {
            PlayerPrefs.SetInt(TotalCoins, 9696969);
            // Writes keys TruckID+"0" through TruckID+"4": index 0 gets 0 and indices 1 to 4 get
            // 1, e.g. "TruckId3" = 1.
            for (var i = 0; i < 5; i++)
            {
                if (i == 0)
                {
                    PlayerPrefs.SetInt(TruckID + i, 0);
                }
                else
                {
                    PlayerPrefs.SetInt(TruckID + i, 1);
                }
            }
        }

    }


    /// <summary>
    /// Must be run with StartCoroutine. WaitForSeconds uses scaled time, so at a timeScale of 0.01
    /// this waits 10 real seconds.
    /// </summary>
    public IEnumerator changeScene(string sceneName)
    {
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel(sceneName);

    }
}
