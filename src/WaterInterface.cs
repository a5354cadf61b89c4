using UnityEngine;

public class WaterInterface : MonoBehaviour
{
    private Ocean ocean;

    // Start is called before the first frame update
    private void Start( )
    {
        this.ocean = GetComponent<Ocean>( );
    }

    public float GetWaterHeightAtLocation( float x, float z )
    {
        // Every location reads as height 0, whatever x and z are.
        return 0;
    }
}
