using UnityEngine;

public class LevelSelectionScript : MonoBehaviour
{
    // The chosen level, 1-based; 1 until a level is chosen.
    public static int levelIndexNo = 1;
}
