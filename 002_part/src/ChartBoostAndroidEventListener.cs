/*
 * An empty MonoBehaviour; it carries no serialized data and no callbacks.
 */
using UnityEngine;

public class ChartBoostAndroidEventListener : MonoBehaviour
{
}
