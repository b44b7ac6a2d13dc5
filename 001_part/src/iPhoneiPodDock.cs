/*
 * Moves its object once at start by an offset chosen from the dock side, then removes this
 * component.
 */
using UnityEngine;

public class iPhoneiPodDock : MonoBehaviour {
  public enum DockType {
    Top,
    Bottom,
    Left,
    Right,
    };

  public DockType dockType;

  void Start () {
    
    Vector3 coords = new Vector3(0,0,0);
    // Raw offsets are Top −32 y, Bottom +32 y, Left +64 x and Right −64 x, and they go through
    // Extensions.Offset3_2 before Translate.
    switch(dockType) {
      case DockType.Top:
      {
        coords = new Vector3(0,-32,0);
        break;
      }
      case DockType.Bottom:
      {
        coords = new Vector3(0,32,0);
        break;
      }
      case DockType.Left:
      {
        coords = new Vector3(64,0,0);
        break;
      }
      case DockType.Right:
      {
        coords = new Vector3(-64,0,0);
        break;
      }
      default:
      {
        break;
      }      
    }

    transform.Translate( Extensions.Offset3_2(Vector3.zero, coords ));
    Destroy(this);       
  }
}
