/*
 * An empty MonoBehaviour; the class declares no fields, properties or methods.
 */
using UnityEngine;

public class CopySVNTool : MonoBehaviour
{

}
