/*
 * Keeps a list of Sprite objects and calls Transform on each one every frame, in the order they
 * were added. The component persists across scene loads.
 */
using System.Collections;
using UnityEngine;

public class SpriteUpdater : MonoBehaviour
{
    private ArrayList mSprites = new ArrayList();

    public void Start()
    {
        GameObject.DontDestroyOnLoad(this);
    }

    public void Update()
    {
        foreach (Sprite sprite in mSprites)
        {
            sprite.Transform();
        }
    }

    public void AddSprite(Sprite s)
    {
        mSprites.Add(s);
    }

    public void RemoveSprite(Sprite s)
    {
        mSprites.Remove(s);
    }

    public void Clear()
    {
        mSprites.Clear();
    }

    /// <summary>
    /// Looks up the object named SpriteUpdater on each call.
    /// </summary>
    public static SpriteUpdater Instance()
    {
        return GameObject.Find("SpriteUpdater").GetComponent<SpriteUpdater>();
    }
}
