/*
 * Quits the application whenever OnHitByRayCast is invoked on this object.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SurveyClick : MonoBehaviour {
	void OnHitByRayCast(int hits) {
		Application.Quit();
	}
}
