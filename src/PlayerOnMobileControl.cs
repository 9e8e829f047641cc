/*
 * Side-view platformer control. InLevelUpdate reads the horizontal axis and the Jump button, sets
 * the horizontal velocity, and adds an upward force on a jump press while grounded. FixedUpdate
 * refreshes the grounded flag with a box overlap against the ground layers, and raises gravity
 * while the body is falling. Move does nothing until Init has set the player.
 */
using UnityEngine;

public class PlayerOnMobileControl : PlayerMotion
{
    public LayerMask whatIsGround;
    public Animator playerAnim;
    public Rigidbody2D rb;
    public BoxCollider2D boxCollider2D;

    private PlayerControl player;
    private int deadId;

    public float maxSpeed = 10f;
    public float jumpPower = 1000;

    private Vector2 temp = Vector2.zero;
    private bool _isGround = true;

    public override void Init(PlayerControl aplayer)
    {
        player = aplayer;
        rb.simulated = true;
        playerAnim.Rebind();
        deadId = Animator.StringToHash("dead");
    }

    public override void OnDead()
    {
        playerAnim.SetTrigger(deadId);
        rb.simulated = false;
    }

    public void InLevelUpdate()
    {
        float move = Input.GetAxis("Horizontal");
        bool jump = Input.GetButtonDown("Jump");
        Move(move, jump);
    }

    private void Move(float move, bool jump)
    {
        if (player != null)
        {
            temp = rb.velocity;
            // Any nonzero input gives full speed in its direction: 0.1 gives 10 and -0.3 gives -10
            // when maxSpeed is 10, while 0 stops the body; the vertical velocity is kept.
            temp.x = move > 0 ? maxSpeed : -maxSpeed;
            if (move == 0)
            {
                temp.x = 0;
            }
            rb.velocity = temp;
            if (jump && _isGround)
            {
                // The force uses the default ForceMode2D.Force, so jumpPower must be large to give
                // a visible jump.
                rb.AddForce(Vector2.up * jumpPower);
            }
        }
    }

    private void FixedUpdate()
    {
        // The test box matches the collider's bounds and is only refreshed each physics step, so a
        // jump press reads the flag from the last step.
        _isGround = Physics2D.OverlapBox(boxCollider2D.bounds.center, boxCollider2D.bounds.size,0,whatIsGround) != null;
        if (rb.velocity.y < 0)
        {
            // Gravity is 1.2 while falling and 1.0 otherwise, so falls are quicker than rises.
            rb.gravityScale = 1.2f;
        }
        else
        {
            rb.gravityScale = 1.0f;
        }
    }

    public override void OnHit()
    {
    }

    public override Rigidbody2D GetRigidbody2D()
    {
        return rb;
    }
}
