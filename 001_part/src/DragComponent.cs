/*
 * Puts a translucent overlay sprite over a selected sprite and moves the owning game object while
 * the mouse drags it. Init must run before any mouse event, since the handlers read the overlay,
 * and Update re-centers the overlay on the selected sprite each frame.
 */
using UnityEngine;

// class to handle mouse dragging input
public class DragComponent : MonoBehaviour {
    private Vector3 mOffset = new Vector3(0f, 0f, 0f);
    private const float z = -660f;

    private Sprite mSprite;

    private Sprite mSelectedSprite;

    public DragComponent() {
        
    }

    public void Init(Sprite selectedSprite) {
        mSelectedSprite = selectedSprite;
        if (mSprite == null) {
            // Repeat calls reuse the existing overlay, so only the first Init creates one.
            mSprite = SpriteSet.InstanciateSprite("filter_pause");
        }
        mSprite.SetSizeXY(selectedSprite.width, selectedSprite.height);
        mSprite.SetCenterPosition(selectedSprite.GetCenterPosition());
        mSprite.SetZ(z);
        mSprite.hidden = false;
        mSprite.SetDrawLayer(Z_LAYER.CURSOR);
        mSprite.SetColor(new Color(1f, 1f, 1f, 0.36078432f));
    }

    public void HideSelectionBox() {
        mSprite.hidden = true;
    }

    public void ShowSelectionBox() {
        mSprite.hidden = false;
    }
    // destroy the sprite object
    public void DestroyComponent() {
        // Unity defers Destroy to the end of the frame, so the sprite release below still runs.
        Destroy(this);
        if (mSprite != null) {
            mSprite.FreeSprite();
            mSprite = null;
        }
    }
    public void OnMouseDown() {
        // Mouse y is flipped against a 768-pixel height: mouse (100,668) becomes (100,100), and a
        // center of (150,120) gives offset (50,20), then (-50,20) after the x flip.
        mOffset = mSprite.GetCenterPosition() - new Vector2(Input.mousePosition.x, 768f - Input.mousePosition.y);
        mOffset.x *= -1;
        var handler = this.GetComponent<DecorHandler>();
        if (handler != null) {
            handler.StoreUndoPos();
        }
    }
    private void OnMouseDrag() {
        gameObject.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y - 768f, gameObject.transform.position.z) - mOffset;
        if (mSprite != null) {
            mSprite.SetCenterPosition(Input.mousePosition.x, -(Input.mousePosition.y - 768f));
            mSprite.SetZ(z);
        }
    }

    void Update() {
        if (mSprite != null && mSelectedSprite != null) {
            mSprite.SetCenterPosition(mSelectedSprite.GetCenterPosition());
            mSprite.SetZ(z);
        }
    }
}
