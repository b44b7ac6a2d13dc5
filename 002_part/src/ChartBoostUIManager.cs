/*
 * An empty MonoBehaviour; attaching it adds only the base component behavior.
 */
using UnityEngine;

public class ChartBoostUIManager : MonoBehaviour
{
}
