/*
 * Moves the player relative to the camera, feeds mouse input into the camera's angles, and reports
 * coin pickups to the manager it finds by name. Attacks set animator triggers, footsteps are
 * rate-limited by a timer, and the bite and claw colliders are switched by int flags. GameFinished
 * plays the end animation and then disables movement and this script.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Player : MonoBehaviour {

	[Range(3f,10f)][Header("STATS")] public float moveSpeed;
	private float speed;
	private Quaternion _rotation;
	public SphereCollider biteCollider;
	public SphereCollider clawCollider;

	[Space(5)][Header("SOUNDS")]
	public AudioSource footSounder;
	public AudioClip[] footsteps;
	public AudioClip[] attackSounds;
	public AudioClip dieSound;
	public AudioClip roarSound;

	private GameManager manager;
	private Animator anim;
	private CharacterController controller;
	private AudioSource sounder;
	private Vector2 input;
	private TPCamera tpCamera;
	private bool sprinting;
	private float rotationSpeed = 5.0f;
	private bool canFootStep = true;
	[HideInInspector] public bool canAttack = true;
	
	void Start () {
		manager = GameObject.Find("Manager").GetComponent<GameManager>();
		sounder = GetComponent<AudioSource>();
		controller = GetComponent<CharacterController>();
		anim = GetComponent<Animator>();
		tpCamera = Camera.main.GetComponent<TPCamera>();
	}

	void LateUpdate () {
		// Writes into the camera's angle fields each late update, wrapping and clamping each angle
		// to the camera's limits.
		tpCamera.mouseX += CrossPlatformInputManager.GetAxis("Mouse X") * tpCamera.MouseSensitivity;
		tpCamera.mouseY -= CrossPlatformInputManager.GetAxis("Mouse Y") * tpCamera.MouseSensitivity;
		tpCamera.mouseY = ClampAngle(tpCamera.mouseY,tpCamera.Y_MinLimit,tpCamera.Y_MaxLimit);
		tpCamera.mouseX = ClampAngle(tpCamera.mouseX,tpCamera.X_MinLimit,tpCamera.X_MaxLimit);
	}
	
	void Update () {
		ControllerInput();
		ControlLocomotion();
	}

	void ControllerInput () {
		input = new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"),CrossPlatformInputManager.GetAxis("Vertical"));
		// Normalising keeps diagonal input from moving faster than straight input.
		input.Normalize();
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Collect") {
			other.gameObject.SetActive(false);
			manager.CollectCoin();
		}
	}

	void ControlLocomotion () {
		if (input == Vector2.zero) {
			speed = Mathf.Abs(input.x) + Mathf.Abs(input.y);
			speed = Mathf.Clamp(speed, 0, 1);
		} else {
			// A normalised diagonal sums to about 1.41 and is clamped to 1. Sprinting then adds
			// 0.5, for 1.5.
			speed = Mathf.Abs(input.x) + Mathf.Abs(input.y);
			speed = Mathf.Clamp(speed, 0, 1);
			if (sprinting)
				speed += 0.5f;
			_rotation = Quaternion.LookRotation(targetDirection.normalized);
			// Turns gradually toward the camera-relative direction instead of snapping.
			transform.rotation = Quaternion.Slerp(transform.rotation,_rotation,rotationSpeed * Time.deltaTime);
			controller.Move(transform.forward * (speed * moveSpeed * Time.deltaTime));
		}

		// While airborne, the player is pushed one unit down each frame.
		if (!controller.isGrounded)
			controller.Move(Vector3.down);

		anim.SetFloat("Speed",speed);
	}

	Vector3 targetDirection {
		get {
			Vector3 forward = tpCamera.transform.TransformDirection(Vector3.forward);
			// Flattening forward stops camera pitch from tilting the move direction.
			forward.y = 0;
			Vector3 right = tpCamera.transform.TransformDirection(Vector3.right);
			return input.x * right + input.y * forward;
		}
	}

	/// <summary>
	/// Wraps the angle into -360..360 before clamping, so 400 becomes 40.
	/// </summary>
	float ClampAngle(float angle, float min, float max){
		do{
			if(angle < -360 || angle > 360){
				if(angle < -360)
					angle += 360;
				if(angle > 360)
					angle -= 360;
			}
		}while(angle < -360 || angle > 360);
		return Mathf.Clamp(angle,min,max);
	}

	public void Attack () {
		if (canAttack) {
			// The integer range gives 0 or 1, so this triggers Attack0 or Attack1 and attackSounds
			// needs two clips. canAttack stays false until AttackState sets it again when the attack
			// state ends.
			anim.SetTrigger("Attack" + Random.Range(0,2));
			canAttack = false;
			sounder.PlayOneShot(attackSounds[Random.Range(0,2)]);
		}
	}

	void PlayFootStep () {
		// Footstep sounds stay at least 0.2 seconds apart, however often this is called.
		if (canFootStep) {
			footSounder.PlayOneShot(footsteps[Random.Range(0,footsteps.Length)]);
			canFootStep = false;
			Invoke("CanFootStep",0.2f);
		}
	}

	void CanFootStep () {
		canFootStep = true;
	}

	/// <summary>
	/// A value of 1 enables the collider and any other value disables it.
	/// </summary>
	void EnableBiteCollider (int i) {
		biteCollider.enabled = i == 1;
	}
	void EnableClawCollider (int i) {
		clawCollider.enabled = i == 1;
	}

	public void SetSprint (bool b) {
		sprinting = b;
	}

	public void GameFinished (bool win) {
		// Cancels the pending footstep reset so no more steps sound, then disables the controller
		// and this script, which stops movement and camera input here.
		CancelInvoke("CanFootStep");
		canFootStep = false;
		anim.SetTrigger(win ? "Roar" : "Die");
		sounder.PlayOneShot(win ? roarSound : dieSound);
		controller.enabled = false;
		this.enabled = false;
	}
}
