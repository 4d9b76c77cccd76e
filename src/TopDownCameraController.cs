using UnityEngine;

public class TopDownCameraController : MonoBehaviour
{
    [SerializeField]
    private Transform player;

    // Update is called once per frame
    void Update()
    {
        // Matches the player's position exactly, with no offset or smoothing.
        transform.position = player.position;
    }
}
