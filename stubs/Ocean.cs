// Stand-in for the ocean water asset: one plain travelling wave in place of the simulated sea.
using UnityEngine;

public class Ocean : MonoBehaviour
{
    public static Ocean Singleton;
    public float choppy_scale;
    public int[] canCheckBuoyancyNow = new int[1];
    public float waveHeight = 0.3f;     // amplitude
    public float waveLength = 20f;

    void Awake()
    {
        Singleton = this;
    }

    // The heights of this frame are ready.
    void Update()
    {
        canCheckBuoyancyNow[0] = 1;
    }

    float Phase(float x, float z)
    {
        return (x + z) * 2 * Mathf.PI / waveLength + Time.time;
    }

    public float GetWaterHeightAtLocation2(float x, float z)
    {
        return waveHeight * Mathf.Sin(Phase(x, z));
    }

    // Sideways shift of the surface along x, growing with choppy_scale.
    public float GetChoppyAtLocation2(float x, float z)
    {
        return choppy_scale * waveHeight * Mathf.Cos(Phase(x, z));
    }
}
