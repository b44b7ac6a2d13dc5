using System;
using UnityEngine;

namespace CrossMarket {
	/// <summary>
	/// A click area with no drawing: a collider that calls back while enabled.
	/// </summary>
	public class CrossMarketInvisibleButton : CrossMarketObject {
		private Action onClick;
		private bool enabledArea = true;

		public static CrossMarketInvisibleButton Create(string name, Action onClick) {
			CrossMarketInvisibleButton button = Create<CrossMarketInvisibleButton>(null, name);
			button.onClick = onClick;
			return button;
		}

		public bool Enabled {
			set { enabledArea = value; }
		}

		protected override bool Clickable {
			get { return enabledArea; }
		}

		protected override void OnClick() {
			onClick();
		}
	}
}
