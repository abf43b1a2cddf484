using UnityEngine;
using UnityEngine.SceneManagement;

public class Quit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Called every frame while Escape is held. Application.Quit has no effect in the editor.
        if (Input.GetKey(KeyCode.Escape)) { Application.Quit(); }
    }
}
