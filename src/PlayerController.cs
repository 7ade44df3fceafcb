/*
 * Moves a 2D character left or right from the arrow keys or the first screen touch. Both inputs go
 * through StartMoving and StopMoving, which set the direction hInput that Update turns into
 * horizontal velocity. Update also flips the sprite to face its motion and passes speed and the
 * grounded state to the Animator. Jump only launches while grounded and moving. Touching an object
 * tagged "killbox" restarts the game through GameManager.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public PlayerController thePlayer;

	public float moveSpeed;
	public float jumpForce;
	private Rigidbody2D myRigidbody;

	public bool grounded;
	public bool touch;
	public LayerMask whatIsGround;

	public Transform groundCheck;
	public float groundCheckRadius;

	private Animator myAnimator;

	private float speed;

	public GameManager theGameManager;

	public AudioSource jumpSound;
	public AudioSource deathSound1;
	public AudioSource deathSound2;
	public AudioSource deathSound3;
	public AudioSource walkSound;
	public AudioSource avalancheSound;


	private float hInput;

	void Start () {

		theGameManager.StartGame ();

		myRigidbody = GetComponent<Rigidbody2D> ();
		myAnimator = GetComponent <Animator> ();
	}
	
	void Update () {

		grounded = Physics2D.OverlapCircle (groundCheck.position, groundCheckRadius, whatIsGround);

		// Release is checked before the held keys, so letting go of one arrow while the other is
		// still held stops movement and then restarts it in the same frame.
		if (Input.GetKeyUp (KeyCode.RightArrow) || Input.GetKeyUp (KeyCode.LeftArrow)) 
		{
			StopMoving (0f);
		}

		if (Input.GetKey (KeyCode.RightArrow)) 
		{
			StartMoving (1f);
		}

		if (Input.GetKey (KeyCode.LeftArrow)) 
		{
			StartMoving (-1f);
		}


		// Between -0.1 and 0.1 the scale is left alone, keeping the last facing.
		if (myRigidbody.velocity.x > 0.1) {
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if (myRigidbody.velocity.x < -0.1) {
			transform.localScale = new Vector3(-1f, 1f, 1f);
		}

		if (myRigidbody.velocity.x > 0 || myRigidbody.velocity.x < 0) {
			speed = 1;
		} else if (myRigidbody.velocity.x == 0) {
			speed = 0;
		}



		myAnimator.SetFloat ("Speed", speed);
		myAnimator.SetBool ("Grounded", grounded);
	

		// Touch input is read after this line, so a touch changes velocity only on the next frame.
		// Vertical velocity is kept so jumps and falls continue.
		if (hInput == 1) {
			myRigidbody.velocity = new Vector2 (moveSpeed, myRigidbody.velocity.y);
		} else if (hInput == -1) {
			myRigidbody.velocity = new Vector2 (-moveSpeed, myRigidbody.velocity.y);
		} else {
			myRigidbody.velocity = new Vector2 (0f, myRigidbody.velocity.y);
		}

		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);

			// Screen.width/2 is integer division, and a touch exactly on that x matches neither
			// half.
			if (touch.position.x < Screen.width/2)
			{
				if (touch.phase == TouchPhase.Began)
				{
					StartMoving (-1f);
				}
				else if(touch.phase == TouchPhase.Stationary)
				{
					StartMoving (-1f);
				}
				else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					StopMoving (0f);
				}
				else if (touch.phase == TouchPhase.Moved)
				{
					if (touch.position.x < Screen.width/2)
					{
						StartMoving (-1f);
					}
					if (touch.position.x > Screen.width/2)
					{
						StartMoving (1f);
					}
				}
			}

			if (touch.position.x > Screen.width/2)
			{
				if (touch.phase == TouchPhase.Began)
				{
					StartMoving (1f);
				}
				else if(touch.phase == TouchPhase.Stationary)
				{
					StartMoving (1f);
				}
				else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					StopMoving (0f);
				}
				else if (touch.phase == TouchPhase.Moved)
				{
					if (touch.position.x < Screen.width/2)
					{
						StartMoving (-1f);
					}
					if (touch.position.x > Screen.width/2)
					{
						StartMoving (1f);
					}
				}
			}				
		}

	}

	public void StartMoving(float input)
	{
		touch = true;
		hInput = input;
		if(grounded && theGameManager.muted == 0 && !walkSound.isPlaying)
		{
			walkSound.Play ();
		}
	}

	public void StopMoving(float input)
	{
		touch = false;
		hInput = input;
		walkSound.Stop ();
	}

	public void Jump()
	{

		// StartMoving sets touch and StopMoving clears it, so standing still blocks jumping.
		if (grounded && touch)
		{
				myRigidbody.velocity = new Vector2 (myRigidbody.velocity.x, jumpForce);
				if (theGameManager.muted == 0) {
					jumpSound.Play ();
				}
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.tag == "killbox") 
		{
			theGameManager.RestartGame ();
			if (theGameManager.muted == 0) {
				deathSound1.Play ();
			}
		}



	}
}
