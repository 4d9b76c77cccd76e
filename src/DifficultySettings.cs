/*
 * Holds one set of enemy stats as an asset, and can overwrite itself with a blend of two other
 * assets.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Difficulty Setings", fileName = "DifficultySettings")]
public class DifficultySettings : ScriptableObject
{
    [SerializeField]
    public int attackerCount;

    [SerializeField]
    public float attackerHealth;

    [SerializeField]
    public float attackerShield;

    [SerializeField]
    public float attackerDamage = 10;

    public void Lerp(DifficultySettings a, DifficultySettings b, float t){
        // Mathf.Lerp clamps t to 0..1. The count is rounded to a whole number, so counts 2 and 12
        // at t 0.33 give 5.3, which becomes 5.
        attackerCount = Mathf.RoundToInt(Mathf.Lerp(a.attackerCount, b.attackerCount, t));
        attackerHealth = Mathf.Lerp(a.attackerHealth, b.attackerHealth, t);
        attackerShield = Mathf.Lerp(a.attackerShield, b.attackerShield, t);
        attackerDamage = Mathf.Lerp(a.attackerDamage, b.attackerDamage, t);
        
    }
}
