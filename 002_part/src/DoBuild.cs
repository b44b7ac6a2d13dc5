using UnityEngine;

/// <summary>
/// Base of the build-step components that the build scene holds and its build script runs.
/// </summary>
public class DoBuild : MonoBehaviour
{
}
