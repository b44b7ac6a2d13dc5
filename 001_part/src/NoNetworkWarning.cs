/*
 * At startup, when CommandLineArguments.isNoNetwork() is true, replaces the attached GUIText's
 * text with a notice about manual commits and unavailable level actions; otherwise the text stays
 * as it was.
 */
using UnityEngine;

public class NoNetworkWarning : MonoBehaviour
{
    private void Start()
    {
        if (CommandLineArguments.isNoNetwork())
        {
            GetComponent<GUIText>().text = "You are using the level editor, in no network mode, \n"
                                         + "you will have to commit and possibly merge your levels manually.\n\n"
                                         + "Some functionnality are not available : \n"
                                         + "   - Remove Level\n"
                                         + "   - Move Level up or down";
        }
    }
}
