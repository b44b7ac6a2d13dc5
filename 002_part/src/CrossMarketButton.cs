using System;
using UnityEngine;

namespace CrossMarket {
	/// <summary>
	/// A textured quad that calls back when clicked.
	/// </summary>
	public class CrossMarketButton : CrossMarketObject {
		private Action onClick;

		public static CrossMarketButton Create(Material material, string name, Action onClick) {
			CrossMarketButton button = Create<CrossMarketButton>(material, name);
			button.onClick = onClick;
			return button;
		}

		protected override void OnClick() {
			onClick();
		}
	}
}
