using UnityEngine;
using KanKikuchi.AudioManager;

/// <summary>
/// Moves the player from axis input only while no menu is open (OpenInventory.menuNow == 0). Left
/// Shift toggles running, and running doubles the speed.
/// </summary>
public class MoveController : MonoBehaviour
{
    [SerializeField]
    private float SPEED = 1;
    private Rigidbody2D rigidBody;
    private Vector2 inputAxis;
    private Animator animator;
    /// <summary>
    /// This is static, so the running toggle carries over between scenes and object instances.
    /// </summary>
    public static bool isRunningM;

    /// <summary>
    /// The player outlives scene loads: exits move it right after a load, and Continue spawns it
    /// before fading to the saved scene.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(OpenInventory.menuNow == 0)
        {
            inputAxis.x = Input.GetAxis("Horizontal");
            inputAxis.y = Input.GetAxis("Vertical");

            if(Input.GetKeyDown(KeyCode.LeftShift))
            { 
                isRunningM = !isRunningM;
            }
            // FootSteps reads running from the Animator's "run"; a freeze sets it false until the next free frame.
            animator.SetBool("run", isRunningM);
        }
    }

    private void FixedUpdate() 
    {
        if (OpenInventory.menuNow == 0)
        {
            float speed;
            if (isRunningM)
            {
                speed = SPEED * 2;
            }
            else
            {
                speed = SPEED;
            }
            // Normalizing makes diagonal input as fast as straight input. With SPEED 1 and
            // running, the input (1,1) gives a velocity of length 2, not about 2.83.
            rigidBody.velocity = inputAxis.normalized * speed;
        }
        else
        {
            // Zeroing the velocity stops the body from drifting on its last velocity while a menu
            // is open.
            rigidBody.velocity = Vector2.zero;
        }
    }
}
