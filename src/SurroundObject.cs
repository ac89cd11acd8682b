using UnityEngine;

/// <summary>
/// Surround the camera around the target
/// </summary>
[ExecuteInEditMode]
public class SurroundObject : MonoBehaviour {

	/// <summary>
	/// Degrees of orbit per pixel of touch movement, scaled again by 0.02 in LateUpdate.
	/// </summary>
	private const float XSpeed = 250.0f;
	private const float YSpeed = 120.0f;

	public GameObject Target;

	private float _mouseX;
	private float _mouseY;

	public float Distance = 20f;
	
	public float YMinLimit = -20f;
	public float YMaxLimit = 60f;

	public bool IsEnable { get; set; }

	void Awake() 
	{
		IsEnable = true;
	}

	// Use this for initialization
	void Start () {
		if(!Target)
		{
			GameLog.LogError( "NULL OBJECT" );
			this.enabled = false;
			return;
		}

		Vector2 angle = Target.transform.eulerAngles;
		// The starting yaw is offset 90 degrees from the target's yaw (its y euler angle), and the
		// pitch is its x euler angle.
		_mouseX = angle.y - 90f;
		_mouseY = angle.x;
	}

	void LateUpdate () {
		if( !IsEnable ) return;

		if( Input.touchCount > 0 )
		{
			if( Input.GetTouch( 0 ).phase == TouchPhase.Moved )
			{
				Vector2 deltaPos = Input.GetTouch( 0 ).deltaPosition;
				// 0.02 scales the drag, so a 10 pixel horizontal drag turns the yaw by 10 * 250 *
				// 0.02 = 50 degrees.
				_mouseX += deltaPos.x * XSpeed * 0.02f;
				_mouseY -= deltaPos.y * YSpeed * 0.02f;
			}
		}
		 

		// Pitch is clamped every frame, even without a touch, so changing the limits in the
		// inspector takes effect at once.
		_mouseY = ClampAngle( _mouseY, YMinLimit, YMaxLimit );
		Quaternion rotation = Quaternion.Euler( _mouseY, _mouseX, 0 );
		// The camera sits Distance units behind the target along the rotated view direction, so it
		// always faces the target.
		Vector3 position = rotation * new Vector3( 0, 0 , -Distance ) + Target.transform.position;

		transform.rotation = rotation;
		transform.position = position;
	}

	static float ClampAngle (float angle, float min, float max) 
	{
		// Wraps by a single turn only before clamping to the pitch limits.
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}

}
