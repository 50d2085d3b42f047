/*
 * Static queries over this frame's Input.touches. Each query scans every touch and reports whether
 * any touch, or how many touches, are in a given phase. The private constructor keeps the class
 * from being instantiated.
 */
using UnityEngine;

public class InputHelper {
    private InputHelper() { }

    public static bool AnyTouchHasBegan() {
        foreach (Touch t in Input.touches) {
            if (t.phase == TouchPhase.Began) {
                return true;
            }
        }
        return false;
    }

    public static bool AnyTouchHasStayed()
    {
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Stationary)
            {
                return true;
            }
        }
        return false;
    }

    public static bool AnyTouchHasEnded() {
        foreach (Touch t in Input.touches) {
            // A cancelled touch counts as ended too, so a touch the system aborts still reports a
            // release.
            switch (t.phase) {
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    return true;
                default:
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns zero when there are no touches.
    /// </summary>
    public static int NumberOfTouchesBegan()
    {
        int nt = 0;
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Began)
            {
                nt++;
            }
        }
        return nt;
    }
}
