/*
 * Drives the shared RayCasterManager once per frame from this object's Update.
 */
using UnityEngine;

public class RayCasterUpdater : MonoBehaviour {


    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    void Update()
    {
        RayCasterManager.Instance().Update();	
    }
	

}
