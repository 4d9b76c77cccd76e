/*
 * Each Escape press flips the shared static pause flag.
 */
using UnityEngine;

public class GameStateManager : MonoBehaviour
{
    public static bool isPaused;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isPaused = !isPaused;
        }
    }
}
