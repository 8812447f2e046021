/*
 * Moves an enemy back and forth at a fixed 1.5 units per second, turning at colliders tagged left,
 * right and changer. When the enemy and the player share the same rounded row, it re-aims toward
 * the player's side. Update does the moving, FixedUpdate aims a ray whose direction follows the
 * raycast flags, and OnTriggerEnter2D flips those flags at walls. Once both walls have been
 * touched the enemy climbs for a while. Movement starts two seconds in, when FindPlayer locates
 * the Player, and stops while Paused is set or the player is dead.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public LayerMask CollidingMask;
    private int layerMask ;
    public playerController control;
    /// <summary>
    /// When true, Update skips all movement.
    /// </summary>
    public bool Paused;

    public float speed = 3.0f;
    private bool left;
    private bool right;
    private bool up;
    private bool down;
    /// <summary>
    /// Set on touching the left and right walls; while both are set, Update lifts the enemy until
    /// UpFalse clears them.
    /// </summary>
    private bool leftDone;
    private bool RightDone;
    private bool Found;
    private Rigidbody2D rb2d;
    public GameObject target;
    private bool leftraycast;
    private bool rightraycast;
    private bool upraycast;
    private bool downraycast;
    /// <summary>
    /// Ray direction chosen in FixedUpdate; it keeps its last value when no raycast flag is set.
    /// </summary>
    public Vector2 direction;
    // Use this for initialization
    void Start()
    {
        left = false;
        right = true;
        up = false;
        down = false;
        Found = false;
        rb2d = GetComponent<Rigidbody2D>();
        leftraycast = false;
        rightraycast = true;
        upraycast = false;
        downraycast = false;
        leftDone = false;
        RightDone = false;
        // The target is looked up after 2 s; until then Found is false and Update does nothing.
        Invoke("FindPlayer", 2f);
        Paused = false;

    }
    void FindPlayer()
    {
        Found = true;
        target = GameObject.FindGameObjectWithTag("Player").gameObject;
       
    }
    // Update is called once per frame
    void Update()
    {
        if (!Paused && Found && !target.GetComponent<playerController>().dead)
        {
            // Aligns only when both y values round to the same integer, e.g. player y 1.4 and
            // enemy y 0.6 both give 1. The side comes from the player's world x compared with 0:
            // 2.4 rounds to 2 and sends the enemy right, while values that round to 0 leave the
            // direction unchanged.
            if (Mathf.RoundToInt(target.transform.position.y) == Mathf.RoundToInt(transform.position.y))
            {

                if (Mathf.RoundToInt(target.transform.position.x) > 0)
                {
                    right = true;
                    left = false;
                    leftraycast = false;
                    rightraycast = true;
                }
        
                else if (Mathf.RoundToInt(target.transform.position.x) < 0)
                {
                    right = false;
                    left = true;
                    leftraycast = true;
                    rightraycast = false;
                }
        
                
            }
            // Forces z to 0 so the enemy stays on the 2D plane.
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            if (left)
            {
                // Translate works in local space: after the 180° yaw, local right points to world
                // left, so -Vector2.left (which is +x) moves the enemy left.
                transform.Translate(-Vector2.left * 1.5f * Time.deltaTime);
                transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            }
            else if (right)
            {
                transform.Translate(Vector2.right * 1.5f * Time.deltaTime);
                transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            }
            // Climbs 7 units per second. Invoke is queued again every frame while both flags hold,
            // and the first UpFalse to fire, 2 s after the climb starts, clears them.
            if (leftDone && RightDone)
            {
                upraycast = true;
                transform.Translate(Vector3.up * Time.deltaTime * 7);
                Invoke("UpFalse", 2f);
            }
        }
        else
        {
            
        }
    }
    /// <summary>
    /// Clamps x to [-7, 7] and y to [-3.5, 2.5], so (8, 3) becomes (7, 2.5). BubbleMovement also
    /// calls it on a captured enemy.
    /// </summary>
    public void PositionCheck()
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
            transform.position = new Vector2(transform.position.x, -3.5f);
        }
        else if (transform.position.y >= 2.5f)
        {
            transform.position = new Vector2(transform.position.x, 2.5f);
        }
    }
    void FixedUpdate()
    {
        // Priority is left, then right, then up.
        if (leftraycast)
        {
            direction = new Vector2(-1, 0);
        }
        else if (rightraycast)
        {
            direction = new Vector2(1, 0);
        }
        else if (upraycast)
        {
            direction = new Vector2(0, 1);
        }
        // The ray is unbounded and starts at localPosition. A hit on a left-tagged collider sets
        // left without clearing right, and since Update checks left first, the enemy turns.
        RaycastHit2D hit = Physics2D.Raycast(transform.localPosition, direction, Mathf.Infinity ,CollidingMask);
        if (hit)
        {
            if (hit.collider.CompareTag("left"))
            {
                left = true;
            }
            
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {

        // One-off hop over hurdles of 120 × deltaTime, about 2 units at 60 fps.
        if (col.gameObject.CompareTag("hurdle"))
        {
            transform.Translate(Vector3.up * Time.deltaTime * 120);
        }
        // Walls clamp the enemy inside bounds, record the visit and send it back the other way
        // with a matching rotation.
        if (col.gameObject.CompareTag("left"))
        {
            PositionCheck();
            leftDone = true;
            leftraycast = false;
            rightraycast = true;
            left = false;
            right = true;
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
        if (col.gameObject.CompareTag("right"))
        {
            PositionCheck();
            RightDone = true;
            leftraycast = true;
            rightraycast = false;
            left = true;
            right = false;
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
        // A changer reverses whichever direction is active.
        if((col.CompareTag("changer")))
        {
            if(left)
            {
                left = false;
                leftraycast = false;
                right = true;
                rightraycast = true;
            }
            else if (right)
            {
                left = true;
                leftraycast = true;
                right = false;
                rightraycast = false;
            }
        }
        // Mirrors y to wrap vertically, e.g. y -3.6 becomes 3.6.
        if (col.gameObject.CompareTag("space"))
        {
            transform.position = new Vector3(transform.position.x, -transform.position.y, transform.position.z);
        }
       
    }
    void UpFalse()
    {
        leftDone = false;
        RightDone = false;
        upraycast = false;
    }
}
