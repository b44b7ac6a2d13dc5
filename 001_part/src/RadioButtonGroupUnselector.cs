/*
 * Unselects every radio button beneath it when OnHitByRayCast reports exactly one hit.
 */
using UnityEngine;

public class RadioButtonGroupUnselector : MonoBehaviour {

	// Use this for initialization
	void Start () {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null)
        {
            box = gameObject.AddComponent<BoxCollider>();
            // Only a collider added here is doubled in x and y; an existing collider keeps its
            // size.
            box.size = new Vector3(box.size.x * 2, box.size.y * 2, box.size.z);
       
        }
	
	}
    void OnHitByRayCast(int nbHits)
    {
        if (nbHits == 1)
        {
            // Passing this component, not a button, means no button matches the sender, so each
            // one unselects itself.
            BroadcastMessage("RadioButtonIsSelected", this, SendMessageOptions.DontRequireReceiver);
            SendMessage("OnUnselect", SendMessageOptions.DontRequireReceiver);
        }
    }
}
