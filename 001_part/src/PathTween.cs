/*
 * Declares option sets for path tweens: wrapping, end-point handling and orientation.
 */
using UnityEngine;

public enum eWrapMode
{
    ONCE,
    LOOP
}

public enum eEndPointsMode
{
    AUTO,
    AUTOCLOSED,
    EXPLICIT
}

public enum eOrientationMode
{
    NODE,
    TANGENT
}
