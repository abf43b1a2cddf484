/*
 * First-person controller. Each physics step it applies mouse look, then sets the rigidbody
 * velocity. The new velocity is the damped current velocity plus WASD input relative to the facing
 * flattened to the ground, limited to maxForce. Physics rotation is frozen, so only MouseMovement
 * turns the body.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody))]
public class Player : MonoBehaviour
{

    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    private Rigidbody rb;

    public float force = 10;
    public float maxForce = 10;
    /// <summary>
    /// Share of the velocity kept each step: at 0.9, coasting loses a tenth of its speed per step.
    /// </summary>
    public float dampenFactor = 0.9f;
    public float rotForce = 10f;
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;
    public float minimumX = -360F;
    public float maximumX = 360F;
    public float minimumY = -60F;
    public float maximumY = 60F;

    /// <summary>
    /// Pitch is kept in this field and clamped to minimumY..maximumY. Reading it back from
    /// localEulerAngles would give 0 to 360, which this clamp cannot handle.
    /// </summary>
    float rotationY = 0F;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true;
    }

    private float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
    {

        // angle in [0,180]
        float angle = Vector3.Angle(a, b);
        // The cross product's direction along n gives the sign. With a = forward, b = right and n
        // = up, the cross product is up, so the result is +90. For parallel vectors Mathf.Sign(0)
        // returns 1.
        float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));

        // angle in [-179,180]
        float signed_angle = angle * sign;

        return signed_angle;
    }

    private void FixedUpdate()
    {
        MouseMovement();
        Vector3 impulse = rb.velocity * dampenFactor;
        // With force 10 and a fixed step of 0.02, each held key adds 0.2 per step.
        float movingForce = force * Time.fixedDeltaTime; // frame rate indep

        Vector3 directionFlat = transform.forward;
        // Flattened so that pitch does not drive the player into the ground or the air. Pitch is
        // clamped to ±60, so this vector is never zero.
        directionFlat.y = 0;

        Quaternion movingDirection = Quaternion.LookRotation(directionFlat, Vector3.up);
        
        Debug.DrawRay(transform.position, movingDirection * (movingForce * Vector3.forward));
        Debug.DrawRay(transform.position, transform.forward, Color.red);


        if (Input.GetKey(KeyCode.W))
        {
            impulse += movingDirection * (movingForce * Vector3.forward);
        }
        if (Input.GetKey(KeyCode.S))
        {
            impulse += movingDirection * (movingForce * Vector3.back);
        }
        if (Input.GetKey(KeyCode.A))
        {
            impulse += movingDirection * (movingForce * Vector3.left);
        }
        if (Input.GetKey(KeyCode.D))
        {
            impulse += movingDirection * (movingForce * Vector3.right);
        }
        if (impulse.magnitude > maxForce)
        {
            // Limits the speed, for example when two keys add up diagonally.
            impulse = impulse.normalized * maxForce;
        }
        // Replaces the whole velocity, so the vertical part is damped by dampenFactor too.
        rb.velocity = impulse;
    }

    private void WASDRotation()
    {
        Quaternion rot = transform.rotation;
        if (Input.GetKey(KeyCode.A))
        {
            rot *= Quaternion.AngleAxis(rotForce, Vector3.up);
        }
        if (Input.GetKey(KeyCode.D))
        {
            rot *= Quaternion.AngleAxis(-rotForce, Vector3.up);
        }
        // The blend factor is one fixed step, so the turn closes only a small part of the gap each
        // call.
        transform.rotation = Quaternion.Lerp(transform.rotation, rot, 1f * Time.fixedDeltaTime);
    }

    void MouseMovement()
    {
        if (axes == RotationAxes.MouseXAndY)
        {
            // Read the mouse input axis
            float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;

            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            // The pitch is negated because a positive x Euler angle tilts the view down.
            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }
        else if (axes == RotationAxes.MouseX)
        {
            // Yaw only; pitch is left as it is.
            transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
        }
        else
        {
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
        }
    }
}
