/*
 * Instantiates a random prefab from resourcePrefabs at a given point. On an empty list,
 * Random.Range(0, 0) gives 0 and indexing that fails.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceSpawner : MonoBehaviour
{
    public static ResourceSpawner instance;

    [SerializeField]
    private List<GameObject> resourcePrefabs = new List<GameObject>();

    private void Awake() {
        instance = this;
    }

    public static void SpawnRandomResource(Vector3 position){
        GameObject prefab = instance.resourcePrefabs[Random.Range(0, instance.resourcePrefabs.Count)];
        Instantiate(prefab, position, Quaternion.identity);
    }
}
