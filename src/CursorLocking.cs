/*
 * Locks and hides the cursor on a left click, unlocks and shows it on Escape, and exposes the lock
 * state through the static IsLocked flag.
 */
using UnityEngine;

public class CursorLocking : MonoBehaviour
{
    public static bool IsLocked;

    void Update()
    {
        // This is read before the frame's input is handled, so a click or Escape only shows up in
        // IsLocked on the next frame.
        IsLocked = Screen.lockCursor;

        if (Input.GetMouseButtonDown(0))
        {
            Screen.lockCursor = true;
            Screen.showCursor = false;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Screen.lockCursor = false;
            Screen.showCursor = true;
        }

        if (!Screen.lockCursor)
        {
            Screen.showCursor = true;
        }
    }
}
