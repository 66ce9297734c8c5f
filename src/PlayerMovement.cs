/*
 * Drives a rigidbody player controller. Update reads input, applies the crouch collider and
 * animator flags, and caps horizontal speed. FixedUpdate applies the actual forces, but only after
 * a recipe has been chosen and while the game is not paused. Input sets shared fields (x, y,
 * jumping, sprinting, isCrouching, maxSpeed) that Movement, CounterMovement and Jump read later in
 * the physics step. OnCollisionStay keeps grounded and normalVector current from floor contacts. A
 * delayed StopGrounded call clears grounded once contacts stop arriving. Speed limits and jump
 * strength come from PlayerStatsManager.currentStats rather than from the public fields.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public Transform playerCam;
    public Transform orientation;
    public Animator animator;
    public Transform recoil;

    Rigidbody rb;
    float xRotation;

    float sensitivity = 50f;
    float sensMultiplier = 1f;
    
    //Movement
    public float moveSpeed = 4500;
    float moveSpeedMultiplier = 1f;
    /// <summary>
    /// MyInput overwrites this every frame with the walking or sprinting speed from the stats
    /// manager.
    /// </summary>
    public float maxSpeed = 20;
    public float sprintMultiplier;
    public float counterMovement = 0.175f;
    /// <summary>
    /// Velocity components smaller than this are treated as zero by CounterMovement.
    /// </summary>
    float threshold = 0.01f;
    public float maxSlopeAngle = 35f;
    public float maxWalkingSpeed;
    public float maxSpeedSprintMod;
    public float airMaxSpeed;
    //Crouch & Slide
    public bool grounded;
    public LayerMask whatIsGround;
    Vector3 playerScale;
    Vector3 crouchScale = new Vector3(1, 0.5f, 1);
    float x, y;
    public bool jumping, sprinting, crouching, walking;
    //Slide
    public float slideForce = 400;
    public float slideCounterMovement = 0.2f;
    Vector3 wallNormalVector;

    //Jumping
    bool readyToJump = true;
    /// <summary>
    /// Seconds after a jump before ResetJump allows another one.
    /// </summary>
    float jumpCooldown = 0.25f;
    public float jumpForce = 550f;

    //Sliding
    Vector3 normalVector = Vector3.up;

    public bool isCrouching;
    bool isCrouchCooldown;
    public float crouchCooldownDuration = 0.15f;
    float crouchCooldownTimer;

    //new Collider
    float colHeight = 2.586444f;
    /// <summary>
    /// UpdateCollider pushes these values onto the CapsuleCollider every frame. Crouching changes
    /// them through NewColliderStats.
    /// </summary>
    Vector3 colCenter = new Vector3(0f, 0.2932222f, 0f);

    //TEMP
    float jumpTimer;
    /// <summary>
    /// Buffer window: after the jump button is pressed, MyInput retries Jump every frame for this
    /// many seconds. A press shortly before landing therefore still jumps.
    /// </summary>
    public float jumpDuration = 0.1f;
    private PlayerStatsManager playerStats;

    private RecipeUIManager recipeUI;

    /// <summary>
    /// The recoil transform is eased toward this local position. Crouching lowers it to the origin
    /// and standing restores it.
    /// </summary>
    private Vector3 recoilTargetPosition;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        recipeUI = FindObjectOfType<RecipeUIManager>();
    }

    void Start()
    {
        playerStats = GameObject.Find("RecipeManager").GetComponent<PlayerStatsManager>();
        playerScale = transform.localScale;
        colHeight = 2.586444f;
        colCenter = new Vector3(0f, 0.2932222f, 0f);
        recoilTargetPosition = new Vector3(0f, 0.812f, 0f);
    }

    private void FixedUpdate()
    {
        // No movement forces are applied before a recipe is chosen or while paused, but Update
        // still reads input and animates.
        if (!recipeUI.chosenRecipe)
            return;
        if (PauseMenu.paused)
            return;

        Movement();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            FindObjectOfType<PauseMenu>().TogglePause();
        }

        if (PauseMenu.paused)
            return;

        UpdateCollider();
        MyInput();
        UpdateAnimations();

        // The check uses the full velocity, including vertical speed, but only the horizontal part
        // is scaled down. For example, with a limit of 10 and horizontal velocity (12, 0, 5),
        // magnitude 13, it becomes roughly (9.23, 0, 3.85), and y is kept.
        if (rb.velocity.magnitude > playerStats.currentStats.maxSpeed)
        {
            Vector3 newVelo = Vector3.ClampMagnitude(new Vector3(rb.velocity.x, 0f, rb.velocity.z), playerStats.currentStats.maxSpeed);
            rb.velocity = new Vector3(newVelo.x, rb.velocity.y, newVelo.z);
        }

        //RECOIL
        recoil.localPosition = Vector3.Lerp(recoil.localPosition, recoilTargetPosition, 8f * Time.deltaTime);
    }

    private void UpdateCollider()
    {
        gameObject.GetComponent<CapsuleCollider>().height = colHeight;
        gameObject.GetComponent<CapsuleCollider>().center = colCenter;
    }

    private void MyInput()
    {
        // Raw axes give -1, 0 or 1 from keys, with no smoothing.
        x = Input.GetAxisRaw("Horizontal");
        y = Input.GetAxisRaw("Vertical");

        if (Input.GetButtonDown("Jump"))
        {
            jumping = true;
            jumpTimer = jumpDuration;
        }

        // While the buffer timer is positive, Jump is attempted each frame once a recipe is chosen.
        // Jump itself only fires when the player is grounded and ready.
        if(jumpTimer > 0f)
        {
            if (recipeUI.chosenRecipe)
                Jump();
            jumpTimer -= Time.deltaTime;
        }
        else
        {
            jumping = false;
        }

        // Holding either key keeps the crouch. The flag is the held state, not a press edge.
        crouching = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.C);

        //check if just pressed LeftControl key and can crouch
        if (!isCrouching && !isCrouchCooldown && crouching)
        {
            StartCrouch();
        }

        //check if just released LeftControl key and is crouching
        if (isCrouching && !crouching)
        {
            StopCrouch();
        }

        //keep track of the cooldown time between crouches
        if (isCrouchCooldown)
        {
            crouchCooldownTimer -= Time.deltaTime;
            if (crouchCooldownTimer <= 0f)
            {
                isCrouchCooldown = false;
            }
        }

        bool aim = gameObject.GetComponent<Weapon>().isAim;

        //Sprinting
        if (!aim)
        {
            // Sprinting requires Shift with full forward input. While aiming, the previous
            // sprinting value is left unchanged.
            if (Input.GetKey(KeyCode.LeftShift) && y == 1 && (x == 0 || x == 1 || x == -1))
            {
                sprinting = true;
            }

            else
                sprinting = false;
        }

        //Walking
        if (!sprinting)
        {
            if (y == 1 || x != 0)
                walking = true;
            else
                walking = false;
        }
        else
            walking = false;

        if (sprinting)
        {
            // Sprinting while aiming falls back to walking speed and normal force.
            if (aim)
            {
                maxSpeed = playerStats.currentStats.walkingSpeed;
                moveSpeedMultiplier = 1f;
            }
            else
            {
                moveSpeedMultiplier = sprintMultiplier;
                maxSpeed = playerStats.currentStats.sprintingSpeed;
            }
        }
        else
        {
            maxSpeed = playerStats.currentStats.walkingSpeed;
            moveSpeedMultiplier = 1f;
        }
    }

    /// <summary>
    /// Moves the player down by half a unit and applies a forward slide impulse only if already
    /// moving faster than 0.5 while grounded. It then starts the crouch cooldown. The collider
    /// change is applied on the next UpdateCollider.
    /// </summary>
    private void StartCrouch()
    {
        if(!isCrouchCooldown)
        {
            recoilTargetPosition = Vector3.zero;
            transform.position = new Vector3(transform.position.x, transform.position.y - (0.5f), transform.position.z);
            if (rb.velocity.magnitude > 0.5f)
            {
                if (grounded)
                {
                    rb.AddForce(orientation.transform.forward * slideForce);
                    animator.SetBool("Sliding", true);
                }
            }
            isCrouching = true;
            isCrouchCooldown = true;
            crouchCooldownTimer = crouchCooldownDuration;
            // Half the standing height, with the centre mirrored below the origin.
            NewColliderStats(2.586444f * 0.5f, new Vector3(0f, -0.2932222f, 0f));
        }
    }

    /// <summary>
    /// Reverses StartCrouch: raises the player by 0.5 and restores the full collider and the recoil
    /// height. No cooldown check is applied when standing up.
    /// </summary>
    private void StopCrouch()
    {
        recoilTargetPosition = new Vector3(0f, 0.812f, 0f);
        transform.position = new Vector3(transform.position.x, transform.position.y + (0.5f), transform.position.z);
        animator.SetBool("Sliding", false);
        isCrouching = false;
        NewColliderStats(2.586444f, new Vector3(0f, 0.2932222f, 0f));
    }


    /// <summary>
    /// Only stores the values; UpdateCollider applies them in the next Update.
    /// </summary>
    public void NewColliderStats(float height, Vector3 center)
    {
        colHeight = height;
        colCenter = center;
    }

    /// <summary>
    /// Pushes along the current ground normal with the given force. It then zeroes vertical velocity
    /// below 0.5, or halves it when rising faster, the same way Jump does.
    /// </summary>
    public void JumpImpulse(int force)
    {
        rb.AddForce(normalVector * force);

        Vector3 vel = rb.velocity;
        if (rb.velocity.y < 0.5f)
            rb.velocity = new Vector3(vel.x, 0, vel.z);
        else if (rb.velocity.y > 0)
            rb.velocity = new Vector3(vel.x, vel.y / 2, vel.z);
    }

    /// <summary>
    /// Runs once per physics step. Counter-forces are applied first and the jump attempt is made
    /// next. An early exit is taken while sliding on the ground. Otherwise the remaining input is
    /// applied as forces along the orientation axes.
    /// </summary>
    private void Movement()
    {
        //Extra gravity
        rb.AddForce(Vector3.down * Time.deltaTime * 10);

        //Find actual velocity relative to where player is looking
        Vector2 mag = FindVelRelativeToLook();
        // Velocity split into sideways (x) and forward (y) components relative to the view.
        float xMag = mag.x, yMag = mag.y;

        //Counteract sliding and sloppy movement
        CounterMovement(x, y, mag);

        //If holding jump && ready to jump, then jump
        if (readyToJump && jumping) Jump();

        //Set max speed
        float maxSpeed = this.maxSpeed;

        // Grounded crouching only presses the player into the ground; input forces are skipped so
        // the slide carries momentum.
        if (isCrouching && grounded && readyToJump)
        {
            rb.AddForce(Vector3.down * Time.deltaTime * 3000);
            return;
        }

        // Input pushing further in a direction already beyond maxSpeed is dropped, but input in
        // the opposite direction still works. With maxSpeed 20 and yMag 22, a forward y of 1
        // becomes 0, while y of -1 is kept.
        if (x > 0 && xMag > maxSpeed) x = 0;
        if (x < 0 && xMag < -maxSpeed) x = 0;
        if (y > 0 && yMag > maxSpeed) y = 0;
        if (y < 0 && yMag < -maxSpeed) y = 0;

        // multiplier scales both axes and multiplierV scales only forward input. In the air both
        // are halved, so forward acceleration is a quarter and sideways acceleration is half.
        float multiplier = 1f, multiplierV = 1f;

        // Movement in air
        if (!grounded)
        {
            multiplier = 0.5f;
            multiplierV = 0.5f;
        }

        // Reached only while the jump is cooling down, because of the early return above; forward
        // input is then ignored.
        if (grounded && isCrouching) multiplierV = 0f;

        // Apply forces to move player
        rb.AddForce(orientation.transform.forward * y * moveSpeed * Time.deltaTime * multiplier * multiplierV);
        rb.AddForce(orientation.transform.right * x * moveSpeed * Time.deltaTime * multiplier);
    }

    /// <summary>
    /// Applies the jump only when grounded and not on cooldown, mixing straight-up force with force
    /// along the ground normal. It then locks itself until ResetJump runs.
    /// </summary>
    private void Jump()
    {
        if (grounded && readyToJump)
        {
            if(!gameObject.GetComponent<Weapon>().isAim)
                gameObject.GetComponent<Weapon>().weaponHolderAnimator.SetTrigger("Jump");
            readyToJump = false;

            //Add jump forces
            rb.AddForce(Vector2.up * playerStats.currentStats.jumpHeight * 1.5f);
            rb.AddForce(normalVector * playerStats.currentStats.jumpHeight * 0.5f);

            //If jumping while falling, reset y velocity.
            Vector3 vel = rb.velocity;
            // A low or falling vertical speed is zeroed so the jump height stays consistent. A
            // faster rising speed is halved rather than added to.
            if (rb.velocity.y < 0.5f)
                rb.velocity = new Vector3(vel.x, 0, vel.z);
            else if (rb.velocity.y > 0)
                rb.velocity = new Vector3(vel.x, vel.y / 2, vel.z);

            Invoke(nameof(ResetJump), jumpCooldown);
        }
    }

    private void ResetJump()
    {
        readyToJump = true;
    }

    /// <summary>
    /// Damps movement on the ground when not jumping. While crouching it applies a brake opposite
    /// to the velocity and returns. Otherwise it pushes against any axis with no input, or against
    /// an axis where input opposes the current motion.
    /// </summary>
    private void CounterMovement(float x, float y, Vector2 mag)
    {
        if (!grounded || jumping) return;

        //Slow down sliding
        if (isCrouching)
        {
            rb.AddForce(moveSpeed * Time.deltaTime * -rb.velocity.normalized * slideCounterMovement);
            return;
        }

        //Counter movement
        if (Mathf.Abs(mag.x) > threshold && Mathf.Abs(x) < 0.05f || (mag.x < -threshold && x > 0) || (mag.x > threshold && x < 0))
        {
            rb.AddForce(moveSpeed * orientation.transform.right * Time.deltaTime * -mag.x * counterMovement);
        }
        if (Mathf.Abs(mag.y) > threshold && Mathf.Abs(y) < 0.05f || (mag.y < -threshold && y > 0) || (mag.y > threshold && y < 0))
        {
            rb.AddForce(moveSpeed * orientation.transform.forward * Time.deltaTime * -mag.y * counterMovement);
        }

        //Limit diagonal running. This will also cause a full stop if sliding fast and un-crouching, so not optimal.
        if (Mathf.Sqrt((Mathf.Pow(rb.velocity.x, 2) + Mathf.Pow(rb.velocity.z, 2))) > maxSpeed)
        {
            float fallspeed = rb.velocity.y;
            Vector3 n = rb.velocity.normalized * maxSpeed;
            rb.velocity = new Vector3(n.x, fallspeed, n.z);
        }
    }

    /**
     * Find the velocity relative to where the player is looking
     * Useful for vectors calculations regarding movement and limiting movement
     */
    public Vector2 FindVelRelativeToLook()
    {
        // Example: looking at 0° and moving along world x at speed 10 gives a moveAngle of 90, so
        // u is 90 and v is 0. The result is yMag ≈ 0 and xMag 10, meaning all sideways.
        float lookAngle = orientation.transform.eulerAngles.y;
        float moveAngle = Mathf.Atan2(rb.velocity.x, rb.velocity.z) * Mathf.Rad2Deg;

        float u = Mathf.DeltaAngle(lookAngle, moveAngle);
        float v = 90 - u;

        float magnitude = rb.velocity.magnitude;
        float yMag = magnitude * Mathf.Cos(u * Mathf.Deg2Rad);
        float xMag = magnitude * Mathf.Cos(v * Mathf.Deg2Rad);

        return new Vector2(xMag, yMag);
    }

    /// <summary>
    /// A contact counts as floor when its normal is within maxSlopeAngle of straight up.
    /// </summary>
    private bool IsFloor(Vector3 v)
    {
        float angle = Vector3.Angle(Vector3.up, v);
        return angle < maxSlopeAngle;
    }

    /// <summary>
    /// True while a StopGrounded call is pending, so only one is scheduled at a time.
    /// </summary>
    private bool cancellingGrounded;

    /**
     * Handle ground detection
     */
    private void OnCollisionStay(Collision other)
    {
        //Make sure we are only checking for walkable layers
        int layer = other.gameObject.layer;
        // Any layer not in whatIsGround is ignored, because OR-ing its bit into the mask would
        // change it.
        if (whatIsGround != (whatIsGround | (1 << layer))) return;

        //Iterate through every collision in a physics update
        for (int i = 0; i < other.contactCount; i++)
        {
            Vector3 normal = other.contacts[i].normal;
            //FLOOR
            if (IsFloor(normal))
            {
                grounded = true;
                cancellingGrounded = false;
                normalVector = normal;
                CancelInvoke(nameof(StopGrounded));
            }
        }

        //Invoke ground/wall cancel, since we can't check normals with CollisionExit
        float delay = 3f;
        // Each floor contact cancels the pending StopGrounded and clears the flag, and a new call
        // is scheduled here. grounded therefore drops about three physics steps after the last
        // floor contact.
        if (!cancellingGrounded)
        {
            cancellingGrounded = true;
            Invoke(nameof(StopGrounded), Time.deltaTime * delay);
        }
    }

    private void StopGrounded()
    {
        grounded = false;
    }

    /// <summary>
    /// Called every Update so the animator tracks input and ground state. Sliding and SlidingAir
    /// split crouching by grounded.
    /// </summary>
    private void UpdateAnimations()
    {
        animator.SetBool("Sprinting", sprinting);
        animator.SetBool("Walking", !sprinting && (Mathf.Abs(x) > 0 || Mathf.Abs(y) > 0));
        animator.SetBool("Grounded", grounded);
        animator.SetBool("Sliding", isCrouching && grounded);
        animator.SetBool("SlidingAir", isCrouching && !grounded);
    }
}
