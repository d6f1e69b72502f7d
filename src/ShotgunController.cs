using UnityEngine;

/// <summary>
/// WeaponManager calls OnActivate once this weapon is switched to.
/// </summary>
public class ShotgunController : MonoBehaviour {

    public void OnActivate()
    {
        this.animation.Play();
    }
}
