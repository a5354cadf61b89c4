/*
 * Holds the crash flag and level number, reached through Instance.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance;

    public bool _Crashed;
    public int _LevelNumber;

    void Awake()
    {
        Instance = this;
    }
}
