/*
 * Component that loads a numbered level when its button is clicked and shows that number as its
 * label; the static factory builds one from a prefab.
 */
using UnityEngine;

[RequireComponent (typeof (Button))]
public class LoadLevelButton : MonoBehaviour {
	
	public int Level = 1;
   
	void OnButtonClicked()
	{		
      LoadLevelHelper.LoadLevel(Level);
	}
	
	void OnButtonInit()
	{
		// TextFromLocal is cleared before the label text is set to the level number.
		GetComponent<Button>().textLabel.TextFromLocal = false;
        GetComponent<Button>().textLabel.Text = Level.ToString();
	}
	
	public static GameObject CreateLoadLevelButton(int level)
	{
		GameObject go = Instantiate( AssetLoader.Load<GameObject>("Prefabs/LoadLevelButton") ) as GameObject;
		// Level is set straight after Instantiate, before the new object's Start runs, so anything
		// it sets up at start sees this level.
		go.GetComponent<LoadLevelButton>().Level = level;
        go.name = "LoadLevelButton"+level;
		return go;
	}
}
