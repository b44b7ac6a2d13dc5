/*
 * A MonoBehaviour with an empty body and no Unity message methods.
 */
using UnityEngine;

public class ChartBoostManager : MonoBehaviour
{
}
