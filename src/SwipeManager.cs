using UnityEngine;

/// <summary>
/// Tells, from the mouse, whether a horizontal swipe ended in this frame: a press, a move past the
/// threshold and a release.
/// </summary>
public class SwipeManager {

    public static float threshold = 50f;

    private static Vector3 pressPosition;

    public static bool IsSwipingRight() {
        return SwipeDistance() > threshold;
    }

    public static bool IsSwipingLeft() {
        return SwipeDistance() < -threshold;
    }

    /// <summary>
    /// Horizontal move of the press released in this frame; 0 in any other frame or when the move
    /// is more vertical than horizontal.
    /// </summary>
    private static float SwipeDistance() {
        if (Input.GetMouseButtonDown(0)) {
            pressPosition = Input.mousePosition;
        }
        if (!Input.GetMouseButtonUp(0)) {
            return 0;
        }
        Vector3 move = Input.mousePosition - pressPosition;
        if (Mathf.Abs(move.x) < Mathf.Abs(move.y)) {
            return 0;
        }
        return move.x;
    }
}
