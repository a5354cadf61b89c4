using UnityEngine;

public class CameraController : MonoBehaviour 
{
	/// <summary>
	/// A third person controller style camera script
	/// Several variables are public to easily customizable without restructuring the entire scipt
	/// </summary>
	public static CameraController Instance;
	public Transform _Target;				//object the camera will follow... usually the player
	private Transform _Transform;			//local cache to transform of game object the script is attached to
	public Vector3 _PositionOffset;			// how far from the object the camera will trail, in world space

	public Vector3 _RotationOffset;			//rotation.. angle offset ... to rotate around object
	public float _PositionLerpMod = 1f;		//lerp time...speed the camera catches up to position
	public float _RotationLerpMod = 1f;		//lerp time...speed the camera catches up to rotation
	
	void Awake()
	{
		// The last camera to run Awake becomes the shared instance.
		Instance = this;
		_Transform = transform;  
	}

	void LateUpdate()
	{
		if(!_Target)			 
			return;

		// The factor is applied once per frame: 1 snaps straight to the target, and 0.1 closes a
		// tenth of the remaining gap.
		_Transform.position = Vector3.Lerp (transform.position, _Target.position + _PositionOffset, _PositionLerpMod);	//smooths the camera to match the targets position

		// Aims at a point offset from the target, not at its pivot.
		Quaternion rot = Quaternion.LookRotation(_Target.position + _RotationOffset - _Transform.position);	//finds the the correct angle for the camera to focus on the target	 
		_Transform.rotation = Quaternion.Slerp(_Transform.rotation, rot, _RotationLerpMod );	    //smooths the camera to match the target angle
	}
}
