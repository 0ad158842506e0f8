/*
 * Drives one player character each frame from the input device at index playerNum: running, a
 * ground jump plus one air jump, and a downward stomp that knocks out any player it touches.
 * Knocked-out players can be picked up, carried and thrown by others, and recover after a number
 * of Action3 presses. The attacker writes flags and references straight into the victim's fields
 * (isKnockedOut, wasStomped, pickedUp, throwPlayer, parentObj), and the victim acts on them in its
 * own Update. Leaving the stage bounds costs a life and respawns the player; at zero lives the
 * object is deactivated and ScoreManager.checkForWin decides whether to load the winner screen.
 */
using UnityEngine;
using InControl;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Set by another player's stomp; while true, stick and button movement is ignored, and it is
	/// cleared by enough Action3 presses or by resetPlayer.
	/// </summary>
	public bool isKnockedOut;
	/// <summary>
	/// One-shot flag: the victim's next knocked-out Update gives it a small upward bounce, then
	/// clears it.
	/// </summary>
	public bool wasStomped;
	public bool pickedUp;
	/// <summary>
	/// Set by the carrier when Action3 is released and consumed once in this player's knocked-out
	/// branch.
	/// </summary>
	public bool throwPlayer;
	public GameObject blurSprite;
	public Transform parentTrans;
	/// <summary>
	/// The carrier; its facingDir chooses both the carry offset and the throw direction.
	/// </summary>
	public Player parentObj;
	/// <summary>
	/// 1 means right and 0 means left; it changes only when the stick passes the 0.2 dead zone.
	/// </summary>
	public int facingDir;
	public Vector3 _velocity;
	public TextMesh livesText;
	public GameObject livesIcon;


	[HideInInspector]
	private float normalizedHorizontalSpeed;

	private CharacterController2D _controller;
	private Animator _animator;
	private RaycastHit2D _lastControllerColliderHit;
	private Renderer _renderer;

	public float gravity = -25f;
	public float runSpeed = 8f;
	public float groundDamping = 20f;
	public float inAirDamping = 5f;
	public float jumpHeight = 3f;

	public int playerNum = 1;

	/// <summary>
	/// Action3 presses needed to recover; it grows by 5 after each recovery and goes back to 5 on
	/// respawn, so the first knockout takes 5 presses and the second takes 10.
	/// </summary>
	public int stunCount = 5;
	public int livesCounter = 5;
	/// <summary>
	/// A value of 1 means one air jump is available: a ground jump and allowJump set it to 1, while
	/// landing or using the double jump set it to 0.
	/// </summary>
	private int _jumpCount;
	private bool _stomping;
	/// <summary>
	/// Last player this trigger touched; it stays set after contact ends, so the throw check in
	/// Update acts on the most recent one.
	/// </summary>
	private Player _hitPlayer;
	private int _stunCounter;

	private InputDevice inputDevice;
	private Transform _transform;

	private float smoothedMovementFactor;

	private ScoreManager _scoreManager;

	/// <summary>
	/// Mirrors whether the visuals are shown, so showing or hiding runs only when device presence
	/// changes.
	/// </summary>
	private bool _isEnabled = true;



	void Awake()
	{
		// The Animator, CharacterController2D and Renderer are all read from this same GameObject.
		_animator = GetComponent<Animator>();
		_controller = GetComponent<CharacterController2D>();
		_renderer = GetComponent<Renderer>();
		_transform = transform;

		// listen to some events for illustration purposes
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;

		livesText.text = "x" + livesCounter;
		_scoreManager = ScoreManager.getInstance();

		//Register in the score manager's slot for this playerNum
		if (playerNum == 0)
			ScoreManager.p1 = this;
		else if (playerNum == 1)
			ScoreManager.p2 = this;
		else if (playerNum == 2)
			ScoreManager.p3 = this;
		else if (playerNum == 3)
			ScoreManager.p4 = this;
	}

	#region Event Listeners

	void onControllerCollider( RaycastHit2D hit )
	{
		// bail out on plain old ground hits cause they arent very interesting
		if (hit.normal.y == 1f)
			return;
	}


	/// <summary>
	/// A touch only counts as a hit during a stomp; the victim is drawn above the attacker so the
	/// knockout is visible.
	/// </summary>
	void onTriggerEnterEvent(Collider2D col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			_hitPlayer = col.GetComponent<Player>();

			if (_stomping)
			{
				_hitPlayer.isKnockedOut = true;
				_hitPlayer.wasStomped = true;
				_hitPlayer.renderer.sortingOrder = 10;
				_renderer.sortingOrder = 5;
			}
		}
	}

	/// <summary>
	/// Called by Unity physics directly rather than through the controller's events, so holding
	/// Action3 over a knocked-out player re-grabs them on every frame of contact.
	/// </summary>
	void OnTriggerStay2D(Collider2D col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			_hitPlayer = col.GetComponent<Player>();

			if (inputDevice != null && inputDevice.Action3.IsPressed && _hitPlayer.isKnockedOut)
			{
				_hitPlayer.pickedUp = true;
				_hitPlayer.parentTrans = _transform;
				_hitPlayer.parentObj = this;
			}
		}
	}

	void onTriggerExitEvent(Collider2D col)
	{
	}

	/// <summary>
	/// Called when the player leaves the stage bounds: it clears all combat and carry state,
	/// respawns at a fixed point for the level, and costs one life.
	/// </summary>
	void resetPlayer()
	{
		_velocity.x = 0f;
		_velocity.y = 0f;
		_stunCounter = 0;
		stunCount = 5;
		_jumpCount = 0;
		isKnockedOut = false;

		wasStomped = false;
		pickedUp = false;
		throwPlayer = false;
		parentTrans = null;
		parentObj = null;
		_stomping = false;

		if (Application.loadedLevelName == "LavaLevel")
		{
			_transform.position = new Vector3(3f, 9.75f, 0f);
		}
		else
		{
			_transform.position = new Vector3(6f, 9.75f, 0f);
		}

		// With 1 life left this drops to 0, deactivates the object, and only then asks
		// ScoreManager whether one player remains.
		livesCounter--;
		livesText.text = "x" + livesCounter;

		if (livesCounter == 0)
		{
			gameObject.SetActive(false);

			//Check if winner
			if (_scoreManager.checkForWin())
			{
				Application.LoadLevel("WinnerScreen");
			}
		}

	}

	/// <summary>
	/// Lets a thrown player use one air jump before it next lands.
	/// </summary>
	public void allowJump()
	{
		_jumpCount = 1;
	}


	#endregion


	#region Update

	void Update()
	{
		// A player whose index has no connected device is hidden; for example, with two devices,
		// playerNum 2 and 3 get null.
		inputDevice = InputManager.Devices.Count > playerNum ? InputManager.Devices[playerNum] : null;

		//Player is there and used to be removed 
		if (inputDevice != null)
		{
			//Enable player
			if (!_isEnabled)
			{
				_isEnabled = true;
				_renderer.enabled = true;
				livesIcon.SetActive(true);
			}
			
			// Starting from the controller's own velocity carries momentum over from the last
			// frame.
			_velocity = _controller.velocity;

			if (_controller.isGrounded)
			{
				_velocity.y = 0;
				_jumpCount = 0;

				//Bounce player back up
				if (_stomping)
				{
					// The stomp lands with a bounce of 40% of jumpHeight; with the defaults this
					// is sqrt(2 × 1.2 × 25) ≈ 7.75.
					_velocity.y = Mathf.Sqrt(2f * (jumpHeight * 0.4f) * -gravity);
					_animator.Play(Animator.StringToHash("Jump"));
				}

				_stomping = false;
				blurSprite.SetActive(false);
			}

			//Throws player
			if (_hitPlayer != null && inputDevice.Action3.WasReleased && _hitPlayer.isKnockedOut)
			{
				// The throw fires on release; the victim reads throwPlayer in its own next Update.
				_hitPlayer.pickedUp = false;
				_hitPlayer.throwPlayer = true;
				_hitPlayer.allowJump();

				AudioController.Play("tap");
			}


			//Go to Stage Select screen
			if (inputDevice.MenuWasPressed)
			{
				Application.LoadLevel("StageSelect");
			}


			//If not knocked out
			if (!isKnockedOut)
			{
				//Move right
				if (inputDevice.Direction.X > 0.2)
				{
					facingDir = 1;

					normalizedHorizontalSpeed = 1f;
					// The sprite is flipped by negating the x scale, and only when it faces the
					// wrong way.
					if (transform.localScale.x < 0f)
						transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

					if (_controller.isGrounded)
					{
						_animator.Play(Animator.StringToHash("Run"));
					}
				}
				//Move left
				else if (inputDevice.Direction.X < -0.2)
				{
					facingDir = 0;

					normalizedHorizontalSpeed = -1f;
					if (transform.localScale.x > 0f)
						transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

					if (_controller.isGrounded)
					{
						_animator.Play(Animator.StringToHash("Run"));
					}
				}
				//Not moving
				else
				{
					normalizedHorizontalSpeed = 0f;
					if (_controller.isGrounded)
					{
						_animator.Play(Animator.StringToHash("Idle"));
					}
				}
				
				//Ground jump
				if( _controller.isGrounded && inputDevice.Action1.WasPressed)
				{
					// Solving v² = 2gh gives a jump whose apex is jumpHeight; with the defaults
					// this is sqrt(2 × 3 × 25) ≈ 12.25.
					_velocity.y = Mathf.Sqrt( 2f * jumpHeight * -gravity );
					_animator.Play(Animator.StringToHash("Jump"));
					_jumpCount = 1;
					AudioController.Play("jump");
				}

				//Double jump
				if (!_controller.isGrounded && inputDevice.Action1.WasPressed && _jumpCount == 1)
				{
					_velocity.y = Mathf.Sqrt(2f * jumpHeight * -gravity);
					_animator.Play(Animator.StringToHash("Jump"));
					_jumpCount = 0;
					AudioController.Play("jump");
				}

				//Stomp attack
				if (!_controller.isGrounded && inputDevice.Action2.WasPressed)
				{
					// The stomp cancels horizontal speed and forces a fast fall; gravity is still
					// added further down this frame.
					_velocity.x = 0;
					_velocity.y = -30f;
					_stomping = true;
					blurSprite.SetActive(true);
					_animator.Play(Animator.StringToHash("Slam"));
					_renderer.sortingOrder = 10;
					AudioController.Play("thud");
				}


				//While in air, damping defaults on inAirDamping less than on the ground
				smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
				// Each frame this closes a fraction deltaTime × damping of the gap to the target
				// speed; at 60 fps on the ground that is about 20/60 ≈ a third.
				_velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
				_velocity.y += gravity * Time.deltaTime;

				// move takes a displacement, not a velocity, so the velocity is scaled by the
				// frame time.
				_controller.move( _velocity * Time.deltaTime );
			}
			//Knocked out
			else
			{
				blurSprite.SetActive(false);

				//Hit by a stomp
				if (wasStomped)
				{
					smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
					_velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
					// A stomped victim pops up by 20% of jumpHeight: sqrt(2 × 0.6 × 25) ≈ 5.48.
					_velocity.y = Mathf.Sqrt(2f * (jumpHeight * 0.2f) * -gravity);
					wasStomped = false;
				}


				//If thrown, launch in the thrower's facing direction
				if (throwPlayer && parentObj != null)
				{
					throwPlayer = false;

					//Throwing left
					if (parentObj.facingDir == 0)
					{
						// A thrown player flies at 10 units/s horizontally with the same 40%
						// bounce as a stomp landing.
						_velocity.x = -10;
						_velocity.y = Mathf.Sqrt(2f * (jumpHeight * 0.4f) * -gravity);
					}
					//Throwing Right
					if (parentObj.facingDir == 1)
					{
						_velocity.x = 10;
						_velocity.y = Mathf.Sqrt(2f * (jumpHeight * 0.4f) * -gravity);
					}

					parentObj = null;
				}

				//Not picked up
				if (!pickedUp)
				{
					// An uncarried knocked-out player falls under gravity, and its horizontal
					// speed eases toward the last normalizedHorizontalSpeed set before the
					// knockout.
					_animator.Play(Animator.StringToHash("Knockout"));
					_velocity.y += gravity * Time.deltaTime;
					smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping;
					_velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

					_controller.move( _velocity * Time.deltaTime );
				}
				//Picked up
				else if (parentObj != null)
				{
					// While carried, no physics move runs; the position snaps 0.3 above and 0.3 in
					// front of the carrier every frame.
					if (parentObj.facingDir == 0)
					{
						_transform.position = new Vector3(parentTrans.position.x + -0.3f, parentTrans.position.y + 0.3f, parentTrans.position.z);
					}
					else
					{
						_transform.position = new Vector3(parentTrans.position.x + 0.3f, parentTrans.position.y + 0.3f, parentTrans.position.z);
					}
				}
			}

			//Press Action3 to unstun
			if (isKnockedOut && inputDevice.Action3.WasPressed)
			{
				_stunCounter++;
			}

			//Check for stun counter
			if (_stunCounter >= stunCount)
			{
				// For example, after 5 presses this player recovers, the next knockout needs 10,
				// and any carrier loses its hold.
				_stunCounter = 0;
				stunCount += 5;
				isKnockedOut = false;
				//Recovering while carried lets go of the carrier
				pickedUp = false;
				parentObj = null;
			}


			// Player fell off the stage
			if (_transform.position.x < -7f)
				resetPlayer();
			// The playable area is x from -7 to 17 and y down to -6; crossing any of these limits
			// calls resetPlayer.
			if (_transform.position.x > 17f)
				resetPlayer();
			if (_transform.position.y < -6f)
				resetPlayer();
		}
		//Removes player
		else
		{
			// Only the visuals are hidden and the object stays active, so the player reappears
			// when its device returns.
			if (_isEnabled)
			{
				_isEnabled = false;
				_renderer.enabled = false;
				livesIcon.SetActive(false);
				blurSprite.SetActive(false);
			}
		}
	}

	#endregion

}
