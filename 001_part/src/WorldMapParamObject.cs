using UnityEngine;

//this script object stores infomation about which area the player need to go,
//it is queried by both the worldmap and the multiplayer lobby so by putting in a singleton
//the two scene can communicate

public class WorldMapParamObject : MonoBehaviour {
	//productIdentifier is passed from lobby to the worldmap so it knows which scene to show
	public string productIdentifier = string.Empty;
	
	private void Awake(){
		DontDestroyOnLoad(gameObject);
	}
	
	public static WorldMapParamObject GetOrCreate(){
		// The lookup is by the GameObject name equal to the type name, so only objects made here
		// or named the same way are found.
		GameObject go = GameObject.Find(typeof(WorldMapParamObject).ToString());
        if (go == null) {
            go = new GameObject(typeof(WorldMapParamObject).ToString());
			return go.AddComponent<WorldMapParamObject>();
        }
		// Returns null if an object with that name exists but has no WorldMapParamObject
		// component.
		return go.GetComponent<WorldMapParamObject>();
	}
}
