/*
 * Holds a static reference to the player and exposes its camera's position. Pressing M damages the
 * player by 50.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField]
    GameObject camera;

    public static Player instance;

    void Update() {

        if(Input.GetKeyDown(KeyCode.M)){
            PlayerHealth.Damage(50f);
        }
    }

    public static Vector3 GetCameraPosition()
    {
        return instance.camera.transform.position;
    }

    void Awake()
    {
        instance = this;
    }
}
