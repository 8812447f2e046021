/*
 * Controls the player. Keyboard keys and on-screen buttons both move it at Speed, make it jump and
 * fire bubbles from FirePoint. On each physics step while it is vulnerable, it casts four rays,
 * and the first Enemy hit spends a life, hides the sprite and moves the player to the
 * PlayerSpawnPoint. Respawn runs through Invoke: ActivePlayer a second later shows the player
 * semi-transparent, then SpawnFalse two seconds after that makes it opaque and vulnerable again.
 * Lives come from PlayerPrefs and show in the Live-tagged text; at zero, dead is set, which stops
 * EnemyMovement, and the DPanel is revealed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class playerController : MonoBehaviour
{
	#region playerController Data
	public bool isJumping;						//bool for jumps
	public float Speed;							//player Movement speed
	public float HorizontalRayLenth;				//Horizontal raycast Lenth
	public float VerticalRayLength;					//Verical raycast Lenth
	public bool dead;									//player death
	public GameObject FireBubble;						//FireBubble
	public GameObject bubblesplash;						//Bubble destroy splash
	public GameObject FirePoint;						//Fire-Point
	public LayerMask Mask;								//layer mask.
	/// <summary>
	/// Text object found by the Live tag; its Text shows ": " followed by the life count.
	/// </summary>
	public GameObject Lives;								
	private bool left;									//bool for left movements
	private bool right;									//boot for rigt movements 
	/// <summary>
	/// Blocks further ray checks once one ray has hit, until ActivePlayer clears it.
	/// </summary>
	private bool RayHit;								//ray hit enemy
	/// <summary>
	/// Together with RayActive this gates FixedUpdate: rays run only when RayActive is true and
	/// Respawn is false.
	/// </summary>
	private bool Respawn;								//active respawning
	private bool RayActive;								//checker for the Ray Active
	private Rigidbody2D rb2d;							//rigidbody
	/// <summary>
	/// Copied from the Lives PlayerPrefs key in Start; LevelSelectionManager.LoadLevel sets that
	/// key to 3.
	/// </summary>
	public int numberOfChances;							//player lives
	public float jumpHeight=5;							//playerjumpeffect
	public float jumppower=1000;						//jump power
	private GameObject playerPoint;						//respawn point of player
	/// <summary>
	/// Supplies the audio source and clip used by Fire.
	/// </summary>
	public PlayManager pm;
	#endregion
	#region playerController Data Initlilize
	void Start () 
	{
		RayActive = false;
		Respawn = true;
		dead = false;
		RayHit = false;
		pm = FindObjectOfType<PlayManager> ();
		numberOfChances = PlayerPrefs.GetInt("Lives");
		left = false;
		right = false;
		playerPoint = GameObject.FindGameObjectWithTag ("PlayerSpawnPoint");
		Lives = GameObject.FindGameObjectWithTag ("Live");
		Lives.GetComponent<Text> ().text = ": " + numberOfChances + "";
		rb2d = GetComponent<Rigidbody2D> ();
		// Overrides any Inspector value of jumppower with 400.
		jumppower = 400;
		Invoke ("SpawnFalse",2);
		// Alpha 160 marks the two-second spawn grace; SpawnFalse restores 255.
		GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 255, 160);
    }

	/// <summary>
	/// Clamps x to [-7, 7] and caps y at 2.5; the y &lt;= -3.5 branch changes nothing, so there is
	/// no lower limit.
	/// </summary>
	void PositionCheck()
	{
		if (transform.position.x <= -7)
		{
			transform.position = new Vector2(-7, transform.position.y);
		}
		else if (transform.position.x >= 7)
		{
			transform.position = new Vector2(7, transform.position.y);
		}
		if (transform.position.y <= -3.5f)
		{
		}
		else if (transform.position.y >= 2.5f)
		{
			transform.position = new Vector2(transform.position.x, 2.5f);
		}
	}
	#endregion
	#region playerController Raycasting
	/// <summary>
	/// keyboard Events
	/// </summary>
	void KeyInputs()
	{
		if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
		{
			// Yawing 180° flips the local axes, so -Vector3.left (+x) moves the player toward
			// world left.
			transform.eulerAngles = new Vector3 (0,180,0);
			transform.Translate(-Vector3.left * Time.deltaTime * Speed);


		}
		else if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
		{
			transform.eulerAngles = new Vector3 (0,0,0);
			transform.Translate(Vector3.right * Time.deltaTime * Speed);

			
		}
		else if(Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
		{
			transform.Translate(-Vector3.left * Time.deltaTime * 0);
		}
		
		if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.UpArrow))
		{
			// Space or Up Arrow moves the body up 100 × deltaTime in one step, about 1.7 units at
			// 60 fps, and JumpOff makes the collider solid again 3 s later.
			rb2d.MovePosition(transform.position + transform.up * 100 * Time.deltaTime);
			Invoke("JumpOff",3f);

		}
	}
	void Update () 
	{
		// Clamping runs before input, so this frame's movement is only corrected on the next
		// frame.
		PositionCheck ();
		KeyInputs ();
		// On-screen button flags move the player in addition to the keys, so holding both in one
		// frame moves it twice as far.
		if (left)
			{
			transform.eulerAngles = new Vector3 (0,180,0);
			transform.Translate(-Vector3.left * Time.deltaTime * Speed);


		}
		else if(right)
		{
			transform.eulerAngles = new Vector3 (0,0,0);
			transform.Translate(Vector3.right * Time.deltaTime * Speed);

			
		}
	}
	/// <summary>
	/// Raycasting Function
	/// </summary>
	void FixedUpdate () 
	{
		// Rays are checked left, right, up, then down; the first Enemy hit sets RayHit and the
		// rest are skipped, so at most one life is lost per step.
		if (RayActive && !Respawn) {
			RaycastHit2D hit = Physics2D.Raycast (transform.position, Vector2.left, HorizontalRayLenth, Mask);
			#region  left ray  
			if (!RayHit) {
				if (hit) {
					if (hit.collider.CompareTag("Enemy")) 
					{
						// Losing a life: update the text, hide the sprite with alpha 0, turn rays
						// off, teleport to the spawn point and schedule ActivePlayer in 1 s.
						numberOfChances -= 1;
						Lives.GetComponent<Text> ().text = ": " + numberOfChances + "";
						GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 255, 0);
						RayActive = false;
						transform.position = playerPoint.transform.position;
						transform.rotation = playerPoint.transform.rotation;
						RayHit = true;
						Invoke("ActivePlayer", 1f);
						// At zero lives ActivePlayer does nothing, so the player stays hidden with
						// rays off, and dead halts EnemyMovement.Update.
						if (numberOfChances < 1) {
							dead = true;
							GameObject.FindGameObjectWithTag ("DPanel").gameObject.SetActiveRecursively (true);
						}
					}
				}
			}
			#endregion
			RaycastHit2D hit2 = Physics2D.Raycast (transform.position, Vector2.right, HorizontalRayLenth, Mask);
			#region right ray
			if (!RayHit) {
				if (hit2) {
					
					if (hit2.collider.CompareTag("Enemy")) 
					{
						numberOfChances -= 1;
						Lives.GetComponent<Text> ().text = ": " + numberOfChances + "";
						GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 255, 0);
						RayActive = false;
						transform.position = playerPoint.transform.position;
						transform.rotation = playerPoint.transform.rotation;
						RayHit = true;
						Invoke("ActivePlayer", 1f);
						if (numberOfChances < 1) {
							dead = true;
							GameObject.FindGameObjectWithTag ("DPanel").gameObject.SetActiveRecursively (true);
						}
					}
				}
			}
			#endregion
			// Vertical rays use VerticalRayLength rather than the horizontal length.
			RaycastHit2D hit3 = Physics2D.Raycast (transform.position, Vector2.up, VerticalRayLength, Mask);
			#region up ray
			if (!RayHit) {
				if (hit3) {
					if (hit3.collider.CompareTag("Enemy")) 
					{
						numberOfChances -= 1;
						Lives.GetComponent<Text> ().text = ": " + numberOfChances + "";
						GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 255, 0);
						RayActive = false;
						transform.position = playerPoint.transform.position;
						transform.rotation = playerPoint.transform.rotation;
						RayHit = true;
						Invoke("ActivePlayer", 1f);
						if (numberOfChances < 1) {
							dead = true;
							GameObject.FindGameObjectWithTag ("DPanel").gameObject.SetActiveRecursively (true);
						}
					}
				}
			}
			#endregion
			RaycastHit2D hit4 = Physics2D.Raycast (transform.position, Vector2.down, VerticalRayLength, Mask);
			#region down ray
			if (!RayHit) {
				if (hit4) {
					if (hit4.collider.CompareTag("Enemy")) 
					{
						numberOfChances -= 1;
						Lives.GetComponent<Text> ().text = ": " + numberOfChances + "";
						GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 255, 0);
						RayActive = false;
						transform.position = playerPoint.transform.position;
						transform.rotation = playerPoint.transform.rotation;
						RayHit = true;
						Invoke("ActivePlayer", 1f);
						if (numberOfChances < 1) {
							dead = true;
							GameObject.FindGameObjectWithTag ("DPanel").gameObject.SetActiveRecursively (true);
						}
					}
				}
				
            }
            #endregion
        }
    }
    #endregion
	#region Moment Button Click
	void JumpOff()
	{
		GetComponent<BoxCollider2D>().isTrigger  = false;
	}
    /// <summary>
    ///When we touch Left Button On Screen.
    /// </summary>
    public void OnClickLeft()
    {
        left = true;
    
    }

    /// <summary>
    /// When we touch Right Button On Screen.
    /// </summary>
    public void OnClickRight()
    {
        right = true;
		
  
    }

	/// <summary>
	///When we left the Mouse Down or Up of the button we stop the player Movemnet.
	/// </summary>
	public void OnLeftUp()
	{
		left = false;
	}
	public void OnRightUp()
	{
		right = false;
	}

   

    public void onClickJump()
    {
        // A trigger collider does not collide physically, so the player rises through platforms;
        // Falser makes it solid again after 1 s.
        gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
        GetComponent<Rigidbody2D>().AddForce(Vector2.up * jumppower);
        Invoke("Falser", 1.0f);
    }
    public void OnClickFire()
	{
		
         // Firing is delayed by 0.1 s.
         Invoke("Fire",0.1f);
	}
	void Fire()
	{
		pm.bubbleaudiosource.PlayOneShot (pm.bubblesound);
		// The bubble copies FirePoint's rotation, and BubbleMovement pushes along its own right
		// axis, so this rotation sets the shot direction.
		Instantiate (FireBubble, FirePoint.transform.position, FirePoint.transform.rotation);
	}
	/// <summary>
	/// Coroutine jump: rises 5 units per second for 1.5 s with the collider as a trigger, yielding
	/// until the end of each frame, then makes the collider solid again.
	/// </summary>
	IEnumerator JumpButton()
	{
		GetComponent<BoxCollider2D> ().isTrigger = true;

		float time = 1.5f;
		float timer = 0;
		while (timer < time) {
			transform.Translate (Vector3.up * Time.deltaTime * 5);
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		GetComponent<BoxCollider2D> ().isTrigger = false;

	}
	#endregion
	#region Respawn and ontrigger system
	void ActivePlayer()
	{
		// Only with lives left: the player reappears semi-transparent with rays still off, and
		// SpawnFalse re-enables them 2 s later.
		if (numberOfChances > 0) {
			Respawn = true;
			RayHit = false;
			GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 255, 160);
			RayActive = false;
			Invoke ("SpawnFalse", 2);
		}
	}
	void SpawnFalse()
	{
		Respawn = false;
		RayActive = true;
		GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 255, 255);

	}
	void OnTriggerEnter2D(Collider2D col)
	{
		// Wraps vertically by mirroring y, as EnemyMovement does.
		if (col.gameObject.CompareTag ("space")) {
			transform.position = new Vector3 (transform.position.x, -transform.position.y, transform.position.z);

		}
	}

	public void Falser()
	{
		this.GetComponent<BoxCollider2D>().isTrigger = false;
	}
	#endregion
}
