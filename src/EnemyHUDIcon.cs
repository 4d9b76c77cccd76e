/*
 * Shows an enemy's health and shield as two bars on the HUD, each stretched horizontally by its
 * fraction, and can hide the whole icon.
 */
using UnityEngine;

public class EnemyHUDIcon : MonoBehaviour
    {
        [SerializeField] private RectTransform healthTransform;
        [SerializeField] private RectTransform shieldTransform;

        public void SetVisible(bool visible)
        {
            this.gameObject.SetActive(visible);
        }

        public void SetHealthAndShieldPercent(float healthPercent, float shieldPercent)
        {
            // Each value is used directly as the x scale without clamping, so 0.5 gives half
            // width.
            healthTransform.localScale  = new Vector3(healthPercent, 1f, 1f);
            shieldTransform.localScale  = new Vector3(shieldPercent, 1f, 1f);
        }
    }
