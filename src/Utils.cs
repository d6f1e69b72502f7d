using UnityEngine;

/// <summary>
/// Helpers shared by the panels, the exploder and the weapon manager.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Sets the object and every descendant active or inactive.
    /// </summary>
    public static void SetActiveRecursively(GameObject go, bool active)
    {
        go.SetActive(active);
        foreach (Transform child in go.transform)
        {
            SetActiveRecursively(child.gameObject, active);
        }
    }

    /// <summary>
    /// Turns every renderer in the object and its descendants on or off.
    /// </summary>
    public static void SetVisible(GameObject go, bool visible)
    {
        foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = visible;
        }
    }

    public static void ClearLog()
    {
        Debug.ClearDeveloperConsole();
    }
}
