using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shooter mode's health bar and fire button.
/// </summary>
public class UIShooterController : MonoBehaviour {

    public Slider healthBar;

    /// <summary>
    /// Set by the fire button's press and release.
    /// </summary>
    public bool IsFiring { get; set; }
}
