using UnityEngine;

namespace CrossMarket {
	/// <summary>
	/// A flat piece of the cross-market panel: a unit quad scaled to its pixel size, with a box
	/// collider. Takes the SetLayer, Down and Release messages its view broadcasts; a press and a
	/// release that both hit it make a click.
	/// </summary>
	public class CrossMarketObject : MonoBehaviour {
		private bool pressed = false;

		/// <summary>
		/// Makes the game object; with a material it gets a renderer and the size of the texture.
		/// </summary>
		protected static T Create<T>(Material material, string name) where T : CrossMarketObject {
			GameObject go = new GameObject(name);
			if (material != null) {
				go.AddComponent<MeshRenderer>().material = material;
				Texture texture = material.mainTexture;
				if (texture != null) {
					go.transform.localScale = new Vector3(texture.width, texture.height, 1);
				}
			}
			go.AddComponent<BoxCollider>();
			return go.AddComponent<T>();
		}

		/// <summary>
		/// Only a piece that is drawn can be clicked.
		/// </summary>
		protected virtual bool Clickable {
			get { return renderer != null && renderer.enabled; }
		}

		protected virtual void OnClick() {}

		private void SetLayer(int layer) {
			gameObject.layer = layer;
		}

		private void Down(Ray ray) {
			pressed = Clickable && Hit(ray);
		}

		private void Release(Ray ray) {
			if (pressed && Clickable && Hit(ray)) {
				OnClick();
			}
			pressed = false;
		}

		private bool Hit(Ray ray) {
			return collider.bounds.IntersectRay(ray);
		}
	}
}
