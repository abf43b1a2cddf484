/*
 * Fills a square around the spawner with walkers, trees and bottles in Start, and spawns more
 * walkers on request (PeoplePizzaControl.Money calls Spawn). Only walkers go into listObject, and
 * that list caps them at maxDrunks. Each walker is given the player reference its movement script
 * reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrunkAssSpawner : MonoBehaviour
{
    public List<GameObject> listObject;
    public GameObject drunkAssPrefab;
    public GameObject treePrefab;
    public GameObject bottlePrefab;
    public GameObject player;
    /// <summary>
    /// Half extents of the area: offsets run from -x to x and from -y to y, so the default 30 gives
    /// a 60 by 60 square.
    /// </summary>
    public Vector2 cubeSize = new Vector2(30, 30);
    public int numDrunks = 5;
    public int maxDrunks = 60;
    public int numTrees = 30;
    public int numBottles = 30;
    public float spawnTime = 15;

    // Start is called before the first frame update
    void Start()
    {
        // Spawn depends on this list, and the list is only created here.
        listObject = new List<GameObject>();
        Spawn(numDrunks);
        SpawnGameObjects(treePrefab, numTrees, 0.5f);
        SpawnGameObjects(bottlePrefab, numBottles);
    }

    /// <summary>
    /// called by player to spawn more drunks
    /// </summary>
    /// <param name="num"></param>
    public void Spawn(int num)
    {
        if (listObject.Count >= maxDrunks) { return; }
        for (int i = 0; i < num; i++)
        {
            // Checked again inside the loop: with 58 walkers and a request for 8, only 2 are
            // added.
            if (listObject.Count >= maxDrunks) { break; }
            Vector3 pos = transform.position + new Vector3(UnityEngine.Random.Range(-cubeSize.x, cubeSize.x),
                                                           drunkAssPrefab.transform.position.y,
                                                           UnityEngine.Random.Range(-cubeSize.y, cubeSize.y));
            GameObject go = Instantiate(drunkAssPrefab, pos, drunkAssPrefab.transform.rotation);
            // Set straight after Instantiate, so the reference is in place before the new walker's
            // Start reads it.
            go.GetComponent<DrunkAssMovement>().player = player;
            listObject.Add(go);
        }
    }

    /// <summary>
    /// A scaleDifference of 0 keeps the prefab's scale. The trees use 0.5, which sets a uniform
    /// scale between 0.5 and 1.5.
    /// </summary>
    private void SpawnGameObjects(GameObject prefab, int num, float scaleDifference = 0)
    {
        for (int i = 0; i < num; i++)
        {
            // This uses the walker prefab's height for every prefab. These objects are not added
            // to listObject, so no cap applies to them.
            Vector3 pos = transform.position + new Vector3(UnityEngine.Random.Range(-cubeSize.x, cubeSize.x),
                                                           drunkAssPrefab.transform.position.y,
                                                           UnityEngine.Random.Range(-cubeSize.y, cubeSize.y));
            GameObject go = Instantiate(prefab, pos, prefab.transform.rotation);
            if (scaleDifference > 0)
            {
                float scale = UnityEngine.Random.Range(1 - scaleDifference, 1 + scaleDifference);
                go.transform.localScale = new Vector3(scale, scale, scale);
            }
        }
    }
}
