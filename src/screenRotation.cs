using UnityEngine;
using CnControls;
using UnityEngine.UI;

/// <summary>
/// Orbits this camera around the player, driven by the CnControls Horizontal_Touch axis.
/// </summary>
public class screenRotation : MonoBehaviour 
{

	public Transform player; // drag the Player1 into it
	public float angleH = 0;
	public float angleV = 0;

	Transform cam;
	Vector3 relCameraPos;
	float relCameraPosMag;
	Vector3 smoothPivotOffset;
	Vector3 smoothCamOffset;
	Vector3 targetPivotOffset;
	Vector3 targetCamOffset;
	float defaultFOV;
	float targetFOV;

	public Vector3 pivotOffset = new Vector3(0.0f, 1, 0.0f);
	public Vector3 camOffset = new Vector3(0.0f, 0.7f, -3.0f);

	public float smooth = 10f;
	public float horizontalMovementValue;
	// Screen Movements
	public Vector3 aimPivotOffset = new Vector3(0f, 1.7f, -0.3f);
	public Vector3 aimCamOffset = new Vector3(0.8f, 0f, -1f);
	public float horizontalAimingSpeed = 40f;
	public float verticalAimingSpeed = 40f;
	public float maxVerticalAngle = 30f;
	public float flyMaxVerticalAngle = 60f;
	public float minVerticalAngle = -60f;
	public float mouseSensitivity = 0.3f;

	public float sprintFOV = 100f;

	void Awake()
	{
		// set camera default position
		cam = transform;
		relCameraPos = transform.position - player.position;
		// Ray length for the view checks is the camera-to-player distance at Awake minus 0.5. For
		// example, 3.5 units away gives 3.0.
		relCameraPosMag = relCameraPos.magnitude - 0.5f;

		smoothPivotOffset = pivotOffset;
		smoothCamOffset = camOffset;
	}

	void LateUpdate () 
	{
		// The axis is clamped to [-1, 1]. At full tilt with the default speed, angleH moves 40
		// degrees per second.
		horizontalMovementValue = Mathf.Clamp (CnInputManager.GetAxis ("Horizontal_Touch"), -1f, 1f);

		angleH += horizontalMovementValue * horizontalAimingSpeed * Time.deltaTime;

		// The camera yaw and the pivot both use angleH, so the camera keeps facing the player as it
		// orbits.
		Quaternion camYRotation = Quaternion.Euler (0f, angleH, 0f);
		Quaternion aimRotation = Quaternion.Euler (0f, angleH, 0f);
		// Camera Rotations
		cam.rotation = camYRotation;
		targetPivotOffset = pivotOffset;
		targetCamOffset = camOffset;

		Vector3 pivotPos = player.position + aimRotation * targetPivotOffset;
		Vector3 camPos = targetCamOffset;

		// limit camera offset
		for(float zOffset = targetCamOffset.z; zOffset <= 0; zOffset+=0.5f)
		{
			camPos.z = zOffset;
		}

		// The Lerp factor is smooth * deltaTime, so at 60 fps about 0.16 of the gap closes each
		// frame. Lerp clamps t at 1, so frames longer than 0.1 s snap straight to the target.
		smoothPivotOffset = Vector3.Lerp (smoothPivotOffset, targetPivotOffset, smooth * Time.deltaTime);
		smoothCamOffset = Vector3.Lerp (smoothCamOffset, targetCamOffset, smooth * Time.deltaTime);
		cam.position = pivotPos + aimRotation * smoothCamOffset;
	}

	// double player position and camera position checks
	bool DoubleViewingPosCheck(Vector3 checkPos)
	{
		// store position value related to character size
		float playerFocusHeight = player.GetComponent<CapsuleCollider>().height * 0.5f;

		// The position passes only if both rays are clear: toward the player's mid-height, and
		// from there back out.
		return ViewingPosCheck (checkPos, playerFocusHeight) && ReverseViewingPosCheck (checkPos, playerFocusHeight);
	}

	// check if player is view able?
	bool ViewingPosCheck (Vector3 checkPos, float deltaPlayerHeight) 
	{
		RaycastHit hit;
		// Hits on the player or on trigger colliders don't block the view.
		if (Physics.Raycast (checkPos, player.position + (Vector3.up * deltaPlayerHeight) - checkPos, out hit, relCameraPosMag))
			if (hit.transform != player && !hit.transform.GetComponent<Collider>().isTrigger)
				return false;
		return true;
	}

	// check if camera is pointing at the player?
	bool ReverseViewingPosCheck (Vector3 checkPos, float deltaPlayerHeight)
	{
		RaycastHit hit;
		// The reverse ray also ignores this camera's own transform.
		if (Physics.Raycast (player.position + (Vector3.up * deltaPlayerHeight), checkPos - player.position, out hit, relCameraPosMag)) 
			if (hit.transform != player && hit.transform != transform && !hit.transform.GetComponent<Collider>().isTrigger)
				return false;
		return true;
	}


	void OnGUI(){
	}
}
