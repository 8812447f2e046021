/*
 * Drives a fired bubble. It is pushed along its own right axis and then drifts upward. In
 * FixedUpdate it casts short rays left, right and up to react to what it touches. The first Enemy
 * a ray finds is captured, and Update then pins that enemy to the bubble with its collider off for
 * up to five seconds before letting it go. A Player touching a bubble that holds an enemy destroys
 * both, while Ops contacts lift the bubble and count toward bursting it, and most exits spawn the
 * player's bubblesplash prefab at the bubble's position.
 */
using UnityEngine;

public class BubbleMovement : MonoBehaviour
{
    /// <summary>
    /// The captured enemy; it is set only together with EnemyHit and occupied, so Update reads it
    /// only after a capture.
    /// </summary>
    private GameObject Enemy;
    public LayerMask mask;
    private Rigidbody2D rb;
    /// <summary>
    /// Length of the left and right rays; the upward ray uses a fixed length of 1.
    /// </summary>
    public float rayLenth;
    private bool up;
    public bool PlayerHit;
    /// <summary>
    /// When another component sets this while an enemy is held, Update calls the enemy's
    /// PositionCheck every frame, clamping it inside the play area.
    /// </summary>
    public bool destroyed;
    /// <summary>
    /// Set on the first capture and reset only in Start, so a bubble captures at most one enemy.
    /// </summary>
    public bool occupied;
    /// <summary>
    /// Found in Start; its bubblesplash prefab is the splash that every burst here instantiates.
    /// </summary>
    public playerController pc;
    /// <summary>
    /// Counts physics steps in which a ray touches an Ops collider; captured and empty bubbles
    /// share the same count.
    /// </summary>
    private int counter;
    private bool EnemyHit;
    /// <summary>
    /// Seconds an enemy has been held; Update releases the enemy once this passes 5.
    /// </summary>
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        destroyed = false;
        timer = 0;
        PlayerHit = false;
        EnemyHit = false;
        occupied = false;
        counter = 0;
        up = false;
        // FindObjectOfType returns an active playerController, which supplies the splash prefab.
        pc = FindObjectOfType<playerController>();
        rb = GetComponent<Rigidbody2D>();
        // Two timed switches: UpTrue turns the push upward after 0.2 s, and HitBoolTrue at 1 s
        // sets up again along with PlayerHit.
        Invoke("HitBoolTrue", 1f);
        Invoke("UpTrue", .2f);
        
       

    }
    void HitBoolTrue()
    {
        
        PlayerHit = true;
        up = true;
    }
    void UpTrue()
    {
        up = true;
    }
    // Update is called once per frame
    void Update()
    {
        // Forces are scaled by Time.deltaTime: 300 along transform.right for the first 0.2 s, then
        // a weaker 30 along transform.up. Because the push follows the bubble's own axes, the
        // FirePoint rotation it was spawned with decides which way it travels.
        if(up)
        {
            rb.AddForce(transform.up * 30 * Time.deltaTime);
        }
        else
        {
            rb.AddForce(transform.right * 300 * Time.deltaTime);
        }
        if (EnemyHit)
        {
            // While held, the enemy's collider is off so it neither triggers nor blocks anything,
            // and its position is overwritten each frame to follow the bubble.
            Enemy.GetComponent<BoxCollider2D>().enabled = false;
            Enemy.transform.position = transform.position;
            timer += Time.deltaTime;
            
            if (destroyed)
            {
                Enemy.GetComponent<EnemyMovement>().PositionCheck();
            }
            // Release after 5 s, about 300 frames at 60 fps: the enemy gets its collider back and
            // stays where the bubble was, and the bubble bursts.
            if (timer > 5)
            {
                EnemyHit = false;
                Enemy.GetComponent<BoxCollider2D>().enabled = true;
                Instantiate(pc.bubblesplash, gameObject.transform.position, pc.bubblesplash.transform.rotation);
                Destroy(gameObject);

            }
            
            
        }
       
        
      

    }
    void FixedUpdate()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.left, rayLenth, mask);
        Debug.DrawRay(transform.position, Vector2.left * rayLenth, Color.red);
        if (hit)
        {
            // Any of the three rays can capture; once occupied is true, later enemies are ignored.
            if (hit.collider.CompareTag("Enemy"))
            {
                if (!occupied)
                {
                    Enemy = hit.collider.gameObject;
                    EnemyHit = true;
                    occupied = true;
                }
            }
            else if(EnemyHit && hit.collider.CompareTag("Player"))
            {
                Destroy(Enemy);
                Destroy(gameObject);
               Instantiate(pc.bubblesplash, gameObject.transform.position, pc.bubblesplash.transform.rotation);

            }
            else if (hit.collider.CompareTag("Ops"))
            {
                // With an enemy held, touching Ops destroys the enemy and the bubble in this step.
                if (EnemyHit)
                {
                    Destroy(Enemy);
                    Destroy(gameObject);
                    counter += 1;
                    up = true;
                    // Taken only when this hit brings counter to exactly 5, e.g. after four
                    // earlier empty Ops contacts; it restores the enemy's collider, clamps the
                    // enemy with PositionCheck and adds a splash.
                    if (counter == 5)
                    {
                        Enemy.GetComponent<BoxCollider2D>().enabled = true;

                        Enemy.GetComponent<EnemyMovement>().PositionCheck();
                        Destroy(gameObject);
                        Instantiate(pc.bubblesplash, gameObject.transform.position, pc.bubblesplash.transform.rotation);
                    }
                   
                }
                else if (hit.collider.CompareTag("Ops"))
                {
                    up = true;
                    counter += 1;
                    if (counter > 5)
                    {
                        Destroy(gameObject);
                        Instantiate(pc.bubblesplash, gameObject.transform.position, pc.bubblesplash.transform.rotation);
                    }
                }
            }
        }

        // The right ray mirrors the left ray's handling, except that an Ops hit with a held enemy
        // also spawns a splash.
        RaycastHit2D hit2 = Physics2D.Raycast(transform.position, Vector2.right, rayLenth, mask);
        Debug.DrawRay(transform.position, Vector2.right * rayLenth, Color.red);
        if (hit2)
        {
            if (hit2.collider.CompareTag("Enemy"))
            {
                if (!occupied)
                {
                    Enemy = hit2.collider.gameObject;
                    EnemyHit = true;
                    occupied = true;
                }
            }
            else if (EnemyHit && hit2.collider.CompareTag("Player"))
            {

                Destroy(Enemy);
                Instantiate(pc.bubblesplash, gameObject.transform.position, pc.bubblesplash.transform.rotation);
                Destroy(gameObject);

            }
            else if(hit2.collider.CompareTag("Ops"))
            {
                if (EnemyHit)
                {
                    Destroy(Enemy);
                    
                    
                        
                        Instantiate(pc.bubblesplash, gameObject.transform.position, pc.bubblesplash.transform.rotation);
                        Destroy(gameObject);
                    counter += 1;
                    up=true ;
                    if (counter == 5)
                    {
                        Enemy.GetComponent<BoxCollider2D>().enabled = true;
                        
                        Enemy.GetComponent<EnemyMovement>().PositionCheck();
                        
                        Instantiate(pc.bubblesplash, gameObject.transform.position, pc.bubblesplash.transform.rotation);
                        Destroy(gameObject);
                        
                    }
                }
                else if (hit2.collider.CompareTag("Ops"))
                {
                    up = true;
                    counter += 1;
                    if (counter > 5)
                    {
                       
                        
                        Instantiate(pc.bubblesplash, gameObject.transform.position, pc.bubblesplash.transform.rotation);
                        Destroy(gameObject);
                    }
                }
            }
        }

        // The upward ray has a fixed length of 1 and is not drawn; its handling matches the right
        // ray's.
        RaycastHit2D hit3 = Physics2D.Raycast(transform.position, Vector2.up, 1, mask);
        if (hit3)
        {
            if (hit3.collider.CompareTag("Enemy"))
            {
                if (!occupied)
                {
                    Enemy = hit3.collider.gameObject;
                    EnemyHit = true;
                    occupied = true;
                }
            }
            else if(EnemyHit && hit3.collider.CompareTag("Player"))
            {
                Destroy(Enemy);
                Instantiate(pc.bubblesplash, gameObject.transform.position, pc.bubblesplash.transform.rotation);
                Destroy(gameObject);

            }
            else if (hit3.collider.CompareTag("Ops"))
            {
                if (EnemyHit)
                {
                    Destroy(Enemy);
                    
                    
                        
                        Instantiate(pc.bubblesplash, gameObject.transform.position, pc.bubblesplash.transform.rotation);
                        Destroy(gameObject);
                    counter += 1;
                    up=true;
                    if (counter == 5)
                    {
                        Enemy.GetComponent<BoxCollider2D>().enabled = true;
                        
                        Enemy.GetComponent<EnemyMovement>().PositionCheck();
                        
                        Instantiate(pc.bubblesplash, gameObject.transform.position, pc.bubblesplash.transform.rotation);
                        Destroy(gameObject);
                        

                    }
                }
                else if (hit3.collider.CompareTag("Ops"))
                {
                    up = true;
                    counter += 1;
                    if (counter > 5)
                    {
                        
                        
                        Instantiate(pc.bubblesplash, gameObject.transform.position, pc.bubblesplash.transform.rotation);
                        Destroy(gameObject);
                    }
                }
            }
        }
    }
}
