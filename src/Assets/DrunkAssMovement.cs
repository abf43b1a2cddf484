/*
 * Makes a physics walker wander and chase the player. Each physics step it pushes the body up and
 * the feet down. If the player carries pizza and is within playerDistance, the walker runs
 * straight at the player at top speed and plays one random pizza clip per approach. Otherwise it
 * moves with a velocity that ChangeDirection picks again at random intervals. Start must run
 * first, because it caches originalY, the player's PeoplePizzaControl and the AudioSource that
 * FixedUpdate uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class DrunkAssMovement : MonoBehaviour
{

    private float currentForce;

    public GameObject player;
    public Rigidbody head;
    public Rigidbody rigidBody;
    public Rigidbody leftFoot;
    public Rigidbody rightFoot;

    /// <summary>
    /// Minimum and maximum seconds between two direction changes.
    /// </summary>
    public Vector2 changeTime = new Vector2(1, 15);
    private Vector3 direction = Vector3.zero;
    /// <summary>
    /// x is the lowest wander speed and y the highest, and y is also the chase speed.
    /// </summary>
    public Vector2 force = new Vector2 (0,15);
    public float playerDistance = 5;
    public float upForce = 5;
    public float downForce = 1;

    /// <summary>
    /// Starting height of the body; UpDownForces pushes up only while the body is below it.
    /// </summary>
    public float originalY;

    private PeoplePizzaControl pizzaControl;

    public List<AudioClip> pizzaSounds;
    private AudioSource audioSource;
    /// <summary>
    /// Latch so that only one pizza clip plays per approach; it is reset once the walker is back in
    /// the wander branch.
    /// </summary>
    private bool canPlayPizza = true;

    // Start is called before the first frame update
    void Start()
    {
       // ChangeDirection schedules itself again through Invoke, so this one call starts a timer
       // loop that repeats for the object's lifetime.
       ChangeDirection();
       originalY = rigidBody.transform.position.y;
       pizzaControl = player.GetComponent<PeoplePizzaControl>();
       audioSource = GetComponent<AudioSource>();
    }

    private void FixedUpdate()
    {
        Vector3 dirPlayer = player.transform.position - rigidBody.transform.position;
        // Height is dropped, so the distance test is horizontal and the chase velocity has no
        // vertical part.
        dirPlayer.y = 0;
        // Runs before the distance early return, so the balancing forces still apply when the
        // player is out of range.
        UpDownForces();
        // really close or far away
        if (dirPlayer.sqrMagnitude < 0.001f || dirPlayer.sqrMagnitude > 1000)
        { return; }
        // is close and has pizza
        // pizza sounds
        if (pizzaControl.hasPizza && dirPlayer.sqrMagnitude < playerDistance * playerDistance)
        {
            if (canPlayPizza && !audioSource.isPlaying) 
            { 
                // The integer Random.Range excludes its upper bound, so the index runs from 0 to
                // Count-1.
                audioSource.clip = pizzaSounds[UnityEngine.Random.Range(0, pizzaSounds.Count)]; 
                audioSource.Play(); 
                canPlayPizza = false; 
            }
            rigidBody.velocity = dirPlayer.normalized * force.y; // be faster
                                                                 // move in direction
        }
        else
        {
            rigidBody.velocity = direction;
            canPlayPizza = true;
        }
        // A look direction parallel to the up axis gives no usable LookRotation, so the turn is
        // skipped.
        if (rigidBody.velocity.normalized == Vector3.up)
        {
            return;
        }
        // With a fixed step of 0.02, t is 0.2, so each step closes about a fifth of the remaining
        // angle.
        rigidBody.rotation = Quaternion.Lerp(rigidBody.rotation, Quaternion.LookRotation(rigidBody.velocity.normalized, Vector3.up), Time.fixedDeltaTime * 10);
    }

    private void UpDownForces()
    {
        // stay upright
        if (rigidBody.transform.position.y < originalY)
        {
            // The push is applied one unit above this object's transform rather than at the body's
            // centre, so it can also add torque.
            rigidBody.AddForceAtPosition((Vector3.up * upForce), transform.position + Vector3.up * 1);
        }
        // feet down
        leftFoot.AddForce(Vector3.down * downForce);
        rightFoot.AddForce(Vector3.down * downForce);
        // head bonk
        head.AddForce(Vector3.up * downForce * 2);
    }


    private void ChangeDirection()
    {
        currentForce = UnityEngine.Random.Range(force.x, force.y);
        // A random yaw from 0 to 360 turns forward, and scaling by currentForce gives a horizontal
        // velocity.
        direction = Quaternion.AngleAxis(UnityEngine.Random.Range(0.0f, 360.0f), Vector3.up) * Vector3.forward * currentForce;
        Invoke("ChangeDirection", UnityEngine.Random.Range(changeTime.x, changeTime.y));
    }
}
