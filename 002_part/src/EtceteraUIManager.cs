/*
 * Unity component exposing one GameObject reference, testPlane, assignable from the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class EtceteraUIManager : MonoBehaviour
{
	public GameObject testPlane;


}
