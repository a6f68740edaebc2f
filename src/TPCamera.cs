using UnityEngine;

/// <summary>
/// The third-person camera. Player turns mouseX and mouseY with the mouse axes and clamps them to
/// the limits; each LateUpdate the camera turns to them and keeps its distance behind the target.
/// </summary>
public class TPCamera : MonoBehaviour {

	public Transform target;
	public float distance = 6f;
	public float MouseSensitivity = 2f;
	public float X_MinLimit = -360f;
	public float X_MaxLimit = 360f;
	public float Y_MinLimit = -40f;
	public float Y_MaxLimit = 80f;
	[HideInInspector] public float mouseX;
	[HideInInspector] public float mouseY;

	void LateUpdate () {
		transform.rotation = Quaternion.Euler(mouseY,mouseX,0);
		transform.position = target.position - transform.rotation * Vector3.forward * distance;
	}
}
