/*
 * Instantiates the explosion prefab at a given point through the last-awoken instance, and
 * destroys the copy after explosionLifetime seconds.
 */
using UnityEngine;

public class EffectsManager : MonoBehaviour
{
    public static EffectsManager instance;

    [SerializeField]
    private GameObject explosionPrefab;

    [SerializeField]
    private float explosionLifetime = 2f;

    private void Awake() {
        instance = this;
    }

    public static void SpawnExplosion(Vector3 position){
        GameObject explosion = Instantiate(instance.explosionPrefab, position, Quaternion.identity);
        Destroy(explosion, instance.explosionLifetime);
    }
}
