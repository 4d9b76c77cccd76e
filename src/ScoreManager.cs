/*
 * Keeps a running score on the last-awoken instance and rewrites the text as "Score N" on each
 * AddScore call.
 */
using TMPro;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance;

    [SerializeField]
    private TextMeshProUGUI scoreText;

    private int score;

    private void Awake() {
        instance = this;
    }

    public static void AddScore(int amount){
        instance.score += amount;
        instance.scoreText.text = "Score " + instance.score;
    }
}
