/*
 * Echoes a child's selection back to every child; the flag blocks recursion, since
 * BroadcastMessage also reaches this component.
 */
using UnityEngine;

public class RadioButtonGroup : MonoBehaviour {
    
	private bool isBroadcasting;
	
    void RadioButtonIsSelected(object obj)
    {
		if(!isBroadcasting)
		{
			isBroadcasting = true;
			BroadcastMessage("RadioButtonIsSelected", obj, SendMessageOptions.DontRequireReceiver);
			isBroadcasting = false;
		}
    }
}
