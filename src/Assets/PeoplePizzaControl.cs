/*
 * Runs the player's pizza loop. Update casts a ray forward. When the ray hits a "PizzaBoxPile",
 * the pile is highlighted and a mouse release buys a box for 10 cash. The box is hinged onto the
 * shorter of two stacks. Money pays 20 per carried box and asks for four new walkers per box, but
 * only while the money particle system is within moneyDistance. A collision with a "DrunkAss"
 * object unhinges every box. hasPizza is read by the walkers and reports whether any box is
 * carried. Having no boxes and no cash reloads sceneName.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent (typeof(Rigidbody))]
[RequireComponent (typeof(AudioSource))]
public class PeoplePizzaControl : MonoBehaviour
{
    public Transform rayOrigin;
    public Transform pizzaSpotRight;
    public Transform pizzaSpotLeft;
    public GameObject pizzaPrefab;
    public List<GameObject> pizzasLeft;
    public List<GameObject> pizzasright;
    private Rigidbody rb;
    private Collider collider;
    public Text numPizza;
    public Text numCash;
    /// <summary>
    /// Count of delivered boxes, shown in the UI.
    /// </summary>
    private int numPizzas;
    public bool hasPizza;

    public float raycastDistance = 5;
    /// <summary>
    /// Starting cash of 50 pays for five boxes before addPizza refuses.
    /// </summary>
    private int cash = 50;
    public ParticleSystem money;
    public float moneyDistance;
    public string sceneName = "PizzaGuy";
    public DrunkAssSpawner drunkAssSpawner;

    public AudioSource audioSource;
    public AudioClip dropBoxSound;
    public AudioClip pickupBoxSound;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
        audioSource = GetComponent<AudioSource>();
    }
    // Start is called before the first frame update
    void Start()
    {
        if (pizzasLeft == null)
        {
            pizzasLeft = new List<GameObject>();
        }
        if (pizzasright == null)
        {
            pizzasright = new List<GameObject>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        Debug.DrawRay(rayOrigin.position, transform.forward * raycastDistance, Color.green);
        Ray ray = new Ray(rayOrigin.position, transform.forward);
        RaycastHit raycastHit;
        Physics.Raycast(ray, out raycastHit, raycastDistance);

        // Money runs before the purchase, so a box bought this frame is paid for on a later frame.
        Money();
        if (raycastHit.collider != null && raycastHit.collider.tag == "PizzaBoxPile")
        {
            raycastHit.collider.GetComponent<Highlight>().SetHighLighted();
            if (Input.GetKeyUp(KeyCode.Mouse0))
            {
                // Left is chosen only when it is strictly shorter, so ties go right: the first box
                // goes right, the second left, and so on alternating.
                if (pizzasLeft.Count < pizzasright.Count) 
                { 
                    addPizza(pizzasLeft, pizzaSpotLeft); 
                } 
                else 
                { 
                    addPizza(pizzasright, pizzaSpotRight); 
                }
            }
        }

        if (pizzasright.Count > 0 || pizzasLeft.Count > 0) 
        { 
            hasPizza = true; 
        }
        else
        {
            hasPizza = false;
            // The game ends only when no boxes are carried and cash has run out.
            if (cash <= 0) { SceneManager.LoadScene(sceneName); }
        }

        numPizza.text = string.Empty + numPizzas;
        numCash.text = string.Empty + cash;
    }

    private void Money()
    {
        if (pizzasLeft.Count + pizzasright.Count <= 0)
        {
            return;
        }
        int num = 0;
        // Compares squared distances to avoid a square root.
        if ((money.transform.position - transform.position).sqrMagnitude > moneyDistance * moneyDistance)
        {
            return;
        }
        foreach (GameObject go in pizzasright)
        {
            // Removing the hinge frees the box, which stays in the scene.
            Destroy(go.GetComponent<HingeJoint>());
            cash += 20;
            num += 1;
        }
        pizzasright.Clear();
        foreach (GameObject go in pizzasLeft)
        {
            Destroy(go.GetComponent<HingeJoint>());
            cash += 20;
            num += 1;
        }
        pizzasLeft.Clear();
        money.Play();
        // For example, 3 boxes add 60 cash and request 12 walkers, and the spawner's maxDrunks can
        // cut that down.
        drunkAssSpawner.Spawn(num*4);
        numPizzas += num;
    }

    private void addPizza(List<GameObject> pizzaList, Transform initialSpot)
    {
        if (cash <= 0)
            return;
        Vector3 pos = initialSpot.position;
        GameObject gameObject = Instantiate(pizzaPrefab, pos, transform.rotation * pizzaPrefab.transform.rotation);

        if (pizzaList.Count > 0)
        {
            // Both branches give 0.15 × (Count+1): the first box sits 0.15 above the spot, the
            // second 0.30 and the third 0.45.
            pos.y +=  0.15f + 0.15f * pizzaList.Count;
            gameObject.transform.position = pos;
        }
        else
        {
            pos.y += 0.15f;
            gameObject.transform.position = pos;
        }

        HingeJoint hingeJoint = gameObject.AddComponent<HingeJoint>();
        hingeJoint.connectedBody = rb;
        hingeJoint.useLimits = true;
        // Only max and bounciness are set; the other limit fields keep their default values.
        hingeJoint.limits = new JointLimits() { max = 60, bounciness = 3 };

        pizzaList.Add(gameObject);
        cash -= 10;

        
        audioSource.clip = pickupBoxSound;
        audioSource.Play();
    }

    /// <summary>
    /// when a drunk bumps into the player, the player's pizzas detach from them
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider == null)
        {
            return;
        }
        if (collision.collider.tag == "DrunkAss")
        {
            // The drop sound does not interrupt a clip that is already playing.
            if (!audioSource.isPlaying)
            {
                audioSource.clip = dropBoxSound;
                audioSource.Play();
            }
            foreach (GameObject go in pizzasright)
            {
                Destroy(go.GetComponent<HingeJoint>());
            }
            pizzasright.Clear();
            foreach (GameObject go in pizzasLeft)
            {
                Destroy(go.GetComponent<HingeJoint>());
            }
            pizzasLeft.Clear();
        }
    }
}
