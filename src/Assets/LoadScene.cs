using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public string sceneName = "PizzaGuy";
    private bool canLoad = true;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // canLoad ensures that repeated clicks during the load start only one async load.
        if (Input.GetKeyUp(KeyCode.Mouse0) && canLoad) { canLoad = false; SceneManager.LoadSceneAsync(sceneName); }
    }
}
