/*
 * An empty MonoBehaviour component; it defines no message methods, so Unity calls nothing on it.
 */
using UnityEngine;
 
public class AdMobUIManager : MonoBehaviour
{
}
