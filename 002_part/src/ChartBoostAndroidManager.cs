/*
 * A MonoBehaviour that declares no members, so it holds no state.
 */
using UnityEngine;

public class ChartBoostAndroidManager : MonoBehaviour
{
}
