/*
 * Shows highlightColor for each frame in which SetHighLighted was called, and otherwise the
 * material captured in Start.
 */
using UnityEngine;

[RequireComponent (typeof(Renderer))]
public class Highlight : MonoBehaviour
{
    public Material highlightColor;
    public Material defaultColor;
    public MeshRenderer renderer;

    private bool isHighlighted = false;
    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<MeshRenderer>();
        defaultColor = GetComponent<MeshRenderer>().material;
    }

    public void SetHighLighted() { isHighlighted = true; }

    // Update is called once per frame
    void Update()
    {
        if (isHighlighted)
        {
            GetComponent<MeshRenderer>().material = highlightColor;
        }
        else
        {
            GetComponent<MeshRenderer>().material = defaultColor;
        }
        // The flag is cleared every frame, so a caller has to call SetHighLighted each frame, as
        // PeoplePizzaControl does while its ray is on a pile.
        isHighlighted = false;
    }
}
