/*
 * Runs a docked banner strip that shows one banner at a time with previous/next arrows, a logo, a
 * fold tab, a frame of eight border pieces and one small indicator per banner. Start builds every
 * piece in Init, WaitForBanners lays them out around the current banner once the base container
 * holds banners, and the container then moves between Folded and UnFolded through a timed
 * TransitionTo that slides the whole object between two cached screen-edge positions. SetCurrent
 * is the only place that switches the shown banner; it reports views, notifies each indicator and
 * refreshes which pieces render. Each indicator runs two state machines, one choosing which of its
 * three textures is drawn and one bouncing unseen ones, both advanced from the container's Update.
 */
using System;
using System.Collections.Generic;
using CrossMarket;
using UnityEngine;

/// <summary>
/// Reads the banners list from the base container throughout; all layout is measured from the
/// current banner's local position, which SetCurrent resets to the origin.
/// </summary>
public class FenteRaChannelContainer : CrossMarketContainer {
	/// <summary>
	/// Arrow material used for both arrows; the right one is mirrored by a negative x scale in
	/// Init.
	/// </summary>
	public Material left;
	/// <summary>
	/// Side piece of the frame; Borders turns it in quarter turns to make all four edges.
	/// </summary>
	public Material leftSide;
	/// <summary>
	/// Corner piece, likewise turned to form all four corners.
	/// </summary>
	public Material topLeftCorner;
	public Material logo;
	public Material foldButton;
	
	/// <summary>
	/// The three indicator materials; every indicator view state enables exactly one of them.
	/// </summary>
	public Material selectedTV;
	public Material unselectedTV;
	public Material newTV;

	private CrossMarketButton leftButton;
	private CrossMarketButton rightButton;
	private CrossMarketButton foldout;
	/// <summary>
	/// Invisible banner-sized hit area beyond the tab's edge; it is enabled only while Folded, so
	/// the collapsed strip can be opened from a larger area than the tab.
	/// </summary>
	private CrossMarketInvisibleButton extraFoldoutCollider;

	/// <summary>
	/// Banner currently shown; set only by SetCurrent and null until its first call. The indicators
	/// and the fold positions are computed from it.
	/// </summary>
	private CrossMarketBanner currentBanner = null;
	/// <summary>
	/// One indicator per banner, filled once by SetupTVs; it is empty before that, so earlier
	/// SetCurrent calls notify no indicator.
	/// </summary>
	private IList<FenteRaChannelTV> tv = new List<FenteRaChannelTV>();
	private CrossMarketTexture logoTexture;
	
	/// <summary>
	/// Optional component read in Start; when absent the strip starts folded and is never removed
	/// for being disabled.
	/// </summary>
	private FenteRaChannelCustomInterface customInterface;
	
	/// <summary>
	/// Ease curve and length in seconds for one timed movement; the length defaults to a third of a
	/// second.
	/// </summary>
	[Serializable]
	private class FoldTween {
		public Ease ease;
		public float duration = 1f/3f;
	}
	
	private Borders borders;
	
	/// <summary>
	/// Frame of eight textures drawn around the current banner, made from one corner and one side
	/// material.
	/// </summary>
	private class Borders {
		private CrossMarketTexture topLeft;
		private CrossMarketTexture topRight;
		private CrossMarketTexture botLeft;
		private CrossMarketTexture botRight;

		private CrossMarketTexture top;
		private CrossMarketTexture right;
		private CrossMarketTexture left;
		private CrossMarketTexture bot;

		private CrossMarketTexture[] all;
		/// <summary>
		/// Corners are the same material turned in -90 degree steps about z, so one corner art
		/// serves all four; the side material is handled the same way for the four edges.
		/// </summary>
		public Borders(Material leftSide, Material topLeftCorner, Transform parent) {
			topLeft = CrossMarketTexture.Create(topLeftCorner, "topLeft", Quaternion.Euler(0, 0, 0));
			topRight = CrossMarketTexture.Create(topLeftCorner, "topRight",Quaternion.Euler(0, 0, -90));
			botRight= CrossMarketTexture.Create(topLeftCorner, "botRight", Quaternion.Euler(0, 0, -180));
			botLeft = CrossMarketTexture.Create(topLeftCorner, "botLeft", Quaternion.Euler(0, 0, -270));
			
			left = CrossMarketTexture.Create(leftSide, "left", Quaternion.Euler(0, 0, 0));
			top= CrossMarketTexture.Create(leftSide, "top", Quaternion.Euler(0, 0, -90));
			right = CrossMarketTexture.Create(leftSide, "right",Quaternion.Euler(0, 0, -180));
			bot = CrossMarketTexture.Create(leftSide, "bot",Quaternion.Euler(0, 0, -270));
			
			
			all = new[]{
				topLeft, topRight, botLeft, botRight,
				top, right, left, bot
			};

			// bring renderers to where the banner is
			foreach (CrossMarketTexture t in all) {
				t.transform.parent = parent;
			}

			// Starts hidden; the container's Visible setter switches it on once layout is done.
			visible = false;
		}

		/// <summary>
		/// Write-only: switches every piece's renderer at once; nothing reads it back.
		/// </summary>
		public bool visible {
			set {
				// toggle texture drawing
				foreach (CrossMarketTexture t in all) {
					t.renderer.enabled = value;
				}
			}
		}
		
		/// <summary>
		/// Each piece is placed independently from the given banner's bounds and its own, so the
		/// order of these calls does not matter.
		/// </summary>
		public void UpdateTransforms(CrossMarketBanner banner) {
			UpdateLeft(banner);
			UpdateRight(banner);
			UpdateTop(banner);
			UpdateBottom(banner);
			UpdateTopLeft(banner);
			UpdateTopRight(banner);
			UpdateBottomLeft(banner);
			UpdateBottomRight(banner);
		} 

		/// <summary>
		/// Places the strip flush against the banner's left edge: banner half-width 100 and piece
		/// half-width 4 put its centre at x = -104. It keeps the banner's y and z and stretches its
		/// local y scale to the banner's full height.
		/// </summary>
		private void UpdateLeft(CrossMarketBanner banner) {
			float bannerWidth = banner.collider.bounds.extents.x;
			Vector3 pos = banner.transform.localPosition;
			pos.x = -bannerWidth - left.collider.bounds.extents.x;
			left.transform.localPosition = pos;

			Vector3 scale = left.transform.localScale;
			scale.y = banner.collider.bounds.size.y;
			left.transform.localScale = scale;
		}

		private void UpdateRight(CrossMarketBanner banner) {
			float bannerWidth = banner.collider.bounds.extents.x;
			Vector3 pos = banner.transform.localPosition;
			pos.x = bannerWidth + right.collider.bounds.extents.x;
			right.transform.localPosition = pos;

			Vector3 scale = right.transform.localScale;
			scale.y = banner.collider.bounds.size.y;
			right.transform.localScale = scale;
		}

		/// <summary>
		/// Top and bottom are the side art turned a quarter turn, so their local y runs
		/// horizontally; that is why their y scale comes from the banner's width, not its height.
		/// </summary>
		private void UpdateTop(CrossMarketBanner banner) {
			float bannerHeight = banner.collider.bounds.extents.y;
			Vector3 pos = banner.transform.localPosition;
			pos.y = bannerHeight + top.collider.bounds.extents.y;
			top.transform.localPosition = pos;


			Vector3 scale = top.transform.localScale;
			scale.y = banner.collider.bounds.size.x;
			top.transform.localScale = scale;
		}

		private void UpdateBottom(CrossMarketBanner banner) {
			float bannerHeight = banner.collider.bounds.extents.y;
			Vector3 pos = banner.transform.localPosition;
			pos.y = -bannerHeight - bot.collider.bounds.extents.y;
			bot.transform.localPosition = pos;

			Vector3 scale = bot.transform.localScale;
			scale.y = banner.collider.bounds.size.x;
			bot.transform.localScale = scale;
		}

		/// <summary>
		/// Each corner is offset on both axes by the banner's half size plus its own, placing it
		/// diagonally outside the banner; corners are never rescaled.
		/// </summary>
		private void UpdateTopLeft(CrossMarketBanner banner) {
			float bannerWidth = banner.collider.bounds.extents.x;
			float bannerHeight = banner.collider.bounds.extents.y;
			Vector3 pos = banner.transform.localPosition;
			pos.x = -bannerWidth - topLeft.collider.bounds.extents.x;
			pos.y = bannerHeight + topLeft.collider.bounds.extents.y;
			topLeft.transform.localPosition = pos;
		}

		private void UpdateTopRight(CrossMarketBanner banner) {
			float bannerWidth = banner.collider.bounds.extents.x;
			float bannerHeight = banner.collider.bounds.extents.y;
			Vector3 pos = banner.transform.localPosition;
			pos.x = bannerWidth + topRight.collider.bounds.extents.x;
			pos.y = bannerHeight + topRight.collider.bounds.extents.y;
			topRight.transform.localPosition = pos;
		}

		private void UpdateBottomLeft(CrossMarketBanner banner) {
			float bannerWidth = banner.collider.bounds.extents.x;
			float bannerHeight = banner.collider.bounds.extents.y;
			Vector3 pos = banner.transform.localPosition;
			pos.x = -bannerWidth - botLeft.collider.bounds.extents.x;
			pos.y = -bannerHeight - botLeft.collider.bounds.extents.y;
			botLeft.transform.localPosition = pos;
		}

		private void UpdateBottomRight(CrossMarketBanner banner) {
			float bannerWidth = banner.collider.bounds.extents.x;
			float bannerHeight = banner.collider.bounds.extents.y;
			Vector3 pos = banner.transform.localPosition;
			pos.x = bannerWidth + botRight.collider.bounds.extents.x;
			pos.y = -bannerHeight - botRight.collider.bounds.extents.y;
			botRight.transform.localPosition = pos;
		}

	}

	/// <summary>
	/// Marker for one banner placed along the banner's edge; it owns three overlapping textures at
	/// one position and shows one of them at a time.
	/// </summary>
	public class FenteRaChannelTV {
		/// <summary>
		/// Every view state leaves SetVisible and Update empty, so view changes come only from
		/// OnSelect and OnFold.
		/// </summary>
		private interface State {
		    void OnSelect (FenteRaChannelTV self, CrossMarketBanner selectedBanner);
		    void OnFold(FenteRaChannelTV self, bool folded);
			void SetVisible(FenteRaChannelTV self, CrossMarketBanner selectedBanner, bool visible);

			void Update(FenteRaChannelTV self);

			void EnterState(FenteRaChannelTV self);
			void LeaveState(FenteRaChannelTV self);
		}
		
		/// <summary>
		/// Placeholder held until the constructor picks the real state, so the first ChangeState
		/// has something to leave.
		/// </summary>
		private class NullState : State {
		    public void OnSelect(FenteRaChannelTV self, CrossMarketBanner selectedBanner) {}
		    public void OnFold(FenteRaChannelTV self, bool folded) {}
			public void Update(FenteRaChannelTV self) {}
			public void EnterState(FenteRaChannelTV self) {}
			public void LeaveState(FenteRaChannelTV self) {}
			public void SetVisible(FenteRaChannelTV self, CrossMarketBanner selectedBanner, bool visible) {}
		}
		
		/// <summary>
		/// Seen and not selected: unselected art, bouncing stopped; selecting its banner switches
		/// to ViewedSelected.
		/// </summary>
		private class ViewedUnselected : State {
		    public void OnSelect(FenteRaChannelTV self, CrossMarketBanner selectedBanner) {
		        if (self.banner == selectedBanner) {
		            self.ChangeState(new ViewedSelected());
		        }
		    }

		    public void OnFold(FenteRaChannelTV self, bool folded) {}

			public void Update(FenteRaChannelTV self) {}
			public void EnterState(FenteRaChannelTV self) {
				// Stop may let a running jump finish its landing first; see Jump and Land.
				self.currentBounceState.Stop(self);

				self.selectedTexture.renderer.enabled = false;
				self.unselectedTexture.renderer.enabled = true;
				self.newTexture.renderer.enabled = false;
			}
			
			public void LeaveState(FenteRaChannelTV self) {}

			public void SetVisible(FenteRaChannelTV self, CrossMarketBanner selectedBanner, bool visible) {}
		}
		
		/// <summary>
		/// Seen and selected; selecting any other banner drops back to ViewedUnselected. No
		/// transition leads from a seen state back to an unseen one.
		/// </summary>
		private class ViewedSelected : State {
		    public void OnSelect (FenteRaChannelTV self, CrossMarketBanner selectedBanner) {
		        if (self.banner != selectedBanner) {
		            self.ChangeState(new ViewedUnselected());

		        }
		    }
		    public void OnFold(FenteRaChannelTV self, bool folded) {}

			public void Update(FenteRaChannelTV self) {}
			public void EnterState(FenteRaChannelTV self) {
				self.currentBounceState.Stop(self);

				self.selectedTexture.renderer.enabled = true;
				self.unselectedTexture.renderer.enabled = false;
				self.newTexture.renderer.enabled = false;
			}
			
			public void LeaveState(FenteRaChannelTV self) {}

			public void SetVisible(FenteRaChannelTV self, CrossMarketBanner selectedBanner, bool visible) {}
		}
		
		/// <summary>
		/// Unseen and not selected: shows the new art and starts bouncing. Selecting its banner
		/// goes straight to ViewedSelected whatever the fold state, since OnFold is ignored here.
		/// </summary>
		private class NotViewedUnselected : State {
		    public void OnSelect(FenteRaChannelTV self, CrossMarketBanner selectedBanner) {
		        if (self.banner == selectedBanner) {
		            self.ChangeState (new ViewedSelected());
		        }
		    }
		    public void OnFold(FenteRaChannelTV self, bool folded) {}


			public void Update(FenteRaChannelTV self) {}
			public void EnterState(FenteRaChannelTV self) {
				self.selectedTexture.renderer.enabled = false;
				self.unselectedTexture.renderer.enabled = false;
				self.newTexture.renderer.enabled = true;
				// Starting with Wait delays each indicator's bounce by an amount that grows with
				// its slot index.
				self.ChangeBounceState(new Wait());
			}
			
			public void LeaveState(FenteRaChannelTV self) {}

			public void SetVisible(FenteRaChannelTV self, CrossMarketBanner selectedBanner, bool visible) {}
		}
		
		/// <summary>
		/// Entered only from the constructor, when the banner was unseen on load and is the current
		/// one.
		/// </summary>
		private class NotViewedSelectedFolded : State {
		    public void OnSelect(FenteRaChannelTV self, CrossMarketBanner selectedBanner) {
		        if (self.banner != selectedBanner) {
		            self.ChangeState(new NotViewedUnselected());
		        }
		    }
		    /// <summary>
		    /// Only unfolding counts as viewing the current unseen banner; selecting another banner
		    /// while folded leaves it unseen and unselected.
		    /// </summary>
		    public void OnFold(FenteRaChannelTV self, bool folded) {
				if (!folded) {
		            self.ChangeState(new ViewedSelected());
		        }
			}

			public void Update(FenteRaChannelTV self) {}

			public void EnterState(FenteRaChannelTV self) {
				self.selectedTexture.renderer.enabled = false;
				self.unselectedTexture.renderer.enabled = false;
				self.newTexture.renderer.enabled = true;
				self.ChangeBounceState(new Wait());
			}
			
			public void LeaveState(FenteRaChannelTV self) {}

			public void SetVisible(FenteRaChannelTV self, CrossMarketBanner selectedBanner, bool visible) {}
		}
		
		/// <summary>
		/// The three textures share one position and are always moved together; only their
		/// renderers differ.
		/// </summary>
		private CrossMarketTexture selectedTexture = null;
		private CrossMarketTexture unselectedTexture = null;
		private CrossMarketTexture newTexture = null;
		private CrossMarketBanner banner = null;
		/// <summary>
		/// Slot counted from the banner's right edge; it also scales the bounce start delay.
		/// </summary>
		private int index =0;
		/// <summary>
		/// Rest position and bounce peak are fixed in the constructor; the bounce states only
		/// interpolate between these two.
		/// </summary>
		private Vector3 originalPos = Vector3.zero;
		private Vector3 bouncePos {get; set;}
		/// <summary>
		/// Places all three textures in slot index: x is the banner's right edge minus (1 +
		/// 2*index) texture half-widths, so with banner half-width 100 and texture half-width 8,
		/// slot 0 sits at 92, slot 1 at 76 and slot 2 at 60, each abutting the last. Bottom docking
		/// puts them above the banner, Top docking below it.
		/// </summary>
		public FenteRaChannelTV(FenteRaChannelContainer channel, CrossMarketBanner banner, float zOffset, int renderQueue, int index) {
            selectedTexture = CrossMarketTexture.Create(channel.selectedTV, "selected", Quaternion.identity);
            // All three share the render queue passed in by SetupTVs.
            selectedTexture.renderer.material.renderQueue = renderQueue;

            unselectedTexture = CrossMarketTexture.Create(channel.unselectedTV, "unselected", Quaternion.identity);
            unselectedTexture.renderer.material.renderQueue = renderQueue;

			newTexture= CrossMarketTexture.Create(channel.newTV, "newTV", Quaternion.identity);
			newTexture.renderer.material.renderQueue = renderQueue;

			float bannerWidth = banner.collider.bounds.extents.x;
			float bannerHeight = banner.collider.bounds.extents.y;

			Vector3 pos = banner.transform.localPosition;
			pos.x = bannerWidth - selectedTexture.collider.bounds.extents.x*(1+2*index);
			if (channel.dock == FenteRaChannelContainer.DockType.Bottom) {
				pos.y = bannerHeight + selectedTexture.collider.bounds.extents.y;
			} else {
				pos.y = -bannerHeight - selectedTexture.collider.bounds.extents.y;
			}
			pos.z = zOffset;

			// Parented to the container so they move with it when it slides between fold
			// positions.
			selectedTexture.transform.parent = channel.transform;
			unselectedTexture.transform.parent = channel.transform;
			newTexture.transform.parent = channel.transform;
			selectedTexture.transform.localPosition = pos;
			unselectedTexture.transform.localPosition = pos;
			newTexture.transform.localPosition = pos;

			originalPos = pos;
			// The peak is 10 units further from the banner, upward for Bottom docking and downward
			// for Top, matching the side the indicators sit on.
			bouncePos = originalPos + new Vector3(0, (channel.dock == FenteRaChannelContainer.DockType.Bottom) ? 10 : -10, 0);

			// index must be set before ChangeState below, because entering an unseen state starts
			// Wait, which reads index for its delay.
			this.index = index;
			this.banner = banner;

			// The first state depends on whether this banner is current now and whether it was
			// viewed at load; field initializers have already set NullState and Stopped, so this
			// first change leaves NullState.
			bool selected = channel.currentBanner == banner;
			bool viewed = banner.WasViewedOnLoad;
			if (!viewed) {
			    if (selected) {
			        ChangeState(new NotViewedSelectedFolded());
			    } else {
			        ChangeState(new NotViewedUnselected());
			    }
			} else {
			    if (selected) {
			        ChangeState(new ViewedSelected());
			    } else {
			        ChangeState(new ViewedUnselected());
			    }
			}
		}

		/// <summary>
		/// Called every frame by the container; only the bounce machine does time-based work.
		/// </summary>
		public void Update(FenteRaChannelContainer channel) {
			currentState.Update(this);
			currentBounceState.Update(this, channel);
		}

		public void OnSelect(CrossMarketBanner selectedBanner) {
		    currentState.OnSelect(this, selectedBanner);
		}

		public void OnFold(bool folded) {
		    currentState.OnFold(this, folded);
		}
		
		public void SetVisible(CrossMarketBanner selectedBanner, bool visible) {
		    currentState.SetVisible(this, selectedBanner, visible);
		}

		private State currentState = new NullState();
		
		/// <summary>
		/// Leave runs on the old state before the swap and Enter on the new one after, so texture
		/// visibility always matches the state just entered.
		/// </summary>
		private void ChangeState(State nextState) {
			if (currentState != null)
				currentState.LeaveState(this);

			currentState = nextState;

			if (currentState != null)
				currentState.EnterState(this);
		}

		/// <summary>
		/// Bounce cycle: Stopped, or Wait followed by Jump and Land alternating until a Stop
		/// request is honoured at the end of a landing.
		/// </summary>
		private interface BounceState {
			void EnterState(FenteRaChannelTV self);
			void Update(FenteRaChannelTV self, FenteRaChannelContainer channel);
			void LeaveState(FenteRaChannelTV self);
			void Stop(FenteRaChannelTV self);
		}
		/// <summary>
		/// Rest state; snaps the textures to the rest position and ignores Stop.
		/// </summary>
		private class Stopped : BounceState {
			public void EnterState(FenteRaChannelTV self) {
				self.selectedTexture.transform.localPosition = self.originalPos;
				self.unselectedTexture.transform.localPosition = self.originalPos;
				self.newTexture.transform.localPosition = self.originalPos;
			}
			public void Update(FenteRaChannelTV self, FenteRaChannelContainer channel) {}
			public void LeaveState(FenteRaChannelTV self) {}
			public void Stop(FenteRaChannelTV self) {}
		}

		/// <summary>
		/// Delays the first jump by index × 0.125 s: slot 3 waits 0.375 s and slot 0 jumps on its
		/// first update, so markers start one after another from the right.
		/// </summary>
		private class Wait : BounceState {
			private float startTime;
    		private float duration; 

			public void EnterState(FenteRaChannelTV self) {
				this.duration = self.index * 0.125f;
				this.startTime = Now;
				self.selectedTexture.transform.localPosition = self.originalPos;
				self.unselectedTexture.transform.localPosition = self.originalPos;
				self.newTexture.transform.localPosition = self.originalPos;
			}
			public void Update(FenteRaChannelTV self, FenteRaChannelContainer channel) {
				float elapsed =  Now - startTime;

				if (elapsed >= duration) {
					// transition to jump
					self.ChangeBounceState(new Jump());
				}
			}
			public void LeaveState(FenteRaChannelTV self) {}
			/// <summary>
			/// Nothing is moving yet, so stopping takes effect at once.
			/// </summary>
			public void Stop(FenteRaChannelTV self) {
				self.ChangeBounceState(new Stopped());
			}
		}

		/// <summary>
		/// Rising half of a bounce, from rest to peak.
		/// </summary>
		private class Jump : BounceState {
			private float startTime;
    		/// <summary>
    		/// The phase length is this field; the easing inside uses TvJumpTween.duration, which
    		/// defaults to the same 0.5 s.
    		/// </summary>
    		private float duration = 0.5f; 
			private bool mustStop;

			public void EnterState(FenteRaChannelTV self) {
				this.startTime = Now;
				self.selectedTexture.transform.localPosition = self.originalPos;
				self.unselectedTexture.transform.localPosition = self.originalPos;
				self.newTexture.transform.localPosition = self.originalPos;
			}
			public void Update(FenteRaChannelTV self, FenteRaChannelContainer channel) {
				float elapsed =  Now - startTime;

				// Within the phase the eased fraction moves all three textures from rest toward
				// the peak; once it has elapsed, Land takes over and inherits any pending Stop.
				if (elapsed < duration) {
					float t = Equations.ChangeFloat(elapsed, 0f, 1f, channel.TvJumpTween.duration, channel.TvJumpTween.ease);
					Vector3 pos = Vector3.Lerp(self.originalPos, self.bouncePos, t);
					self.selectedTexture.transform.localPosition = pos;
					self.unselectedTexture.transform.localPosition = pos;
					self.newTexture.transform.localPosition = pos;
				} else {
					// transition to land
					self.ChangeBounceState(new Land(mustStop));
				}
			}
			/// <summary>
			/// Snaps exactly to the peak so the landing starts from it even if the last frame
			/// stopped short.
			/// </summary>
			public void LeaveState(FenteRaChannelTV self) {
				self.selectedTexture.transform.localPosition = self.bouncePos;
				self.unselectedTexture.transform.localPosition = self.bouncePos;
				self.newTexture.transform.localPosition = self.bouncePos;
			}
			public void Stop(FenteRaChannelTV self) {
				// Only flags the request; the jump completes and the following landing returns to
				// rest before Stopped is entered.
				mustStop = true;
			}
		}

		/// <summary>
		/// Falling half of a bounce, from peak to rest; afterwards it either stops or starts
		/// another jump.
		/// </summary>
		private class Land : BounceState {
			private float startTime;
    		private float duration = 0.5f; 
			private bool mustStop;

			/// <summary>
			/// Carries a Stop that arrived during the preceding jump.
			/// </summary>
			public Land(bool mustStop) {
				this.mustStop = mustStop;
			}

			public void EnterState(FenteRaChannelTV self) {
				this.startTime = Now;
				self.selectedTexture.transform.localPosition = self.bouncePos;
				self.unselectedTexture.transform.localPosition = self.bouncePos;
				self.newTexture.transform.localPosition = self.bouncePos;
			}
			public void Update(FenteRaChannelTV self, FenteRaChannelContainer channel) {
				float elapsed =  Now - startTime;

				if (elapsed < duration) {
					float t = Equations.ChangeFloat(elapsed, 0f, 1f, channel.TvLandTween.duration, channel.TvLandTween.ease);
					Vector3 pos = Vector3.Lerp(self.bouncePos, self.originalPos, t);
					self.selectedTexture.transform.localPosition = pos;
					self.unselectedTexture.transform.localPosition = pos;
					self.newTexture.transform.localPosition = pos;
				} else {
					if (mustStop) {
						self.ChangeBounceState(new Stopped());
					} else {
						// transition to jump
						self.ChangeBounceState(new Jump());
					}
				}
			}
			/// <summary>
			/// Snaps back to rest, so every new jump or stop starts from originalPos.
			/// </summary>
			public void LeaveState(FenteRaChannelTV self) {
				self.selectedTexture.transform.localPosition = self.originalPos;
				self.unselectedTexture.transform.localPosition = self.originalPos;
				self.newTexture.transform.localPosition = self.originalPos;
			}
			public void Stop(FenteRaChannelTV self) {
				mustStop = true;
			}
		}

		private BounceState currentBounceState = new Stopped();
		
		private void ChangeBounceState(BounceState nextState) {
			if (currentBounceState != null)
				currentBounceState.LeaveState(this);

			currentBounceState = nextState;

			if (currentBounceState != null)
				currentBounceState.EnterState(this);
		}
	}


	/// <summary>
	/// Screen edge the strip hugs; it sets the fold positions, which side of the banner the tab and
	/// indicators go, and the tab's angle.
	/// </summary>
	public DockType dock = DockType.Bottom;

	[Serializable]
	public enum DockType {
		Top,
		Bottom
	}

	/// <summary>
	/// Used when sliding to the folded position.
	/// </summary>
	[SerializeField]
	private FoldTween FoldedTween = new FoldTween();

	/// <summary>
	/// Used when sliding open.
	/// </summary>
	[SerializeField]
	private FoldTween UnfoldedTween = new FoldTween();

	/// <summary>
	/// Ease and length for an indicator's rise; TvLandTween below covers its fall.
	/// </summary>
	[SerializeField]
	private FoldTween TvJumpTween = new FoldTween{
		ease = Ease.EaseOutQuart,
		duration = 0.5f
	};

	
	[SerializeField]
	private FoldTween TvLandTween = new FoldTween{
		ease = Ease.EaseOutBounce,
		duration = 0.5f
	};
	
	/// <summary>
	/// Foldout and ArrowPressed are the button hooks, and IsFolded decides in SetCurrent whether
	/// showing a banner counts as viewing it.
	/// </summary>
	private interface State {
		void EnterState(FenteRaChannelContainer self);
		void LeaveState(FenteRaChannelContainer self);
		
		void Update(FenteRaChannelContainer self);
		
		void Foldout(FenteRaChannelContainer self);
		bool IsFolded(FenteRaChannelContainer self);
		void ArrowPressed(FenteRaChannelContainer self);
	}
	
	/// <summary>
	/// Placeholder until Start; reports folded.
	/// </summary>
	private class NullState : State {
		public void EnterState(FenteRaChannelContainer self) {}
		public void LeaveState(FenteRaChannelContainer self) {}
		
		public void Update(FenteRaChannelContainer self) {
		}

		public void Foldout(FenteRaChannelContainer self) {}
		public bool IsFolded(FenteRaChannelContainer self) { return true; }

		public void ArrowPressed(FenteRaChannelContainer self) {}
	}

	/// <summary>
	/// Runs once from Start: builds every piece hidden, then hands over to WaitForBanners from
	/// inside its own EnterState.
	/// </summary>
	private class Init : State {
		public void EnterState(FenteRaChannelContainer self) {
			// The view object starts inactive; Update switches it on only once every banner
			// reports IsLoaded.
			GameObject go = new GameObject("CrossMarketView");
			self.cameraObject = go;
			CrossMarketOrthoView cam = go.AddComponent<CrossMarketOrthoView>();
			cam.root = self.gameObject;
			cam.Add(self.gameObject);
			go.active = false;

			// create buttons
			self.leftButton = CrossMarketButton.Create(self.left, "LeftButton", self.Previous);
			// Reuses the left arrow material; a negative x scale set below mirrors it, sized to
			// the texture's pixel dimensions.
			self.rightButton = CrossMarketButton.Create(self.left, "RightButton", self.Next);
			self.foldout = CrossMarketButton.Create(self.foldButton, "FoldOut", self.FoldOut);
			self.extraFoldoutCollider = CrossMarketInvisibleButton.Create("FoldOutExtra", self.FoldOut);

			// build up layout
			self.rightButton.transform.localScale = new Vector3(-self.left.mainTexture.width, self.left.mainTexture.height, 0);
			self.leftButton.transform.parent = self.transform;
			self.rightButton.transform.parent = self.transform;
			self.foldout.transform.parent = self.transform;
			self.extraFoldoutCollider.transform.parent = self.transform;

			// Borders parents its own pieces to this object.
			self.borders = new Borders(self.leftSide, self.topLeftCorner, self.transform);
			self.logoTexture = CrossMarketTexture.Create(self.logo, "Logo", Quaternion.Euler(0, 0, 0));
			self.logoTexture.transform.parent = self.transform;

			// hide everything
			Enable(self.leftButton, false);
			Enable(self.rightButton, false);
			Enable(self.foldout, false);
			self.extraFoldoutCollider.Enabled = false;

			Enable(self.logoTexture, false);

			// wait for banners to show up
			self.ChangeState(new WaitForBanners());
		}
		
		public void LeaveState(FenteRaChannelContainer self) {}
		
		public void Update(FenteRaChannelContainer self) {}

		public void Foldout(FenteRaChannelContainer self) {}
		/// <summary>
		/// Gives the same answer as WaitForBanners.IsFolded.
		/// </summary>
		public bool IsFolded(FenteRaChannelContainer self) { 
			if (self.customInterface != null && !self.customInterface.FoldedByDefault) {
				return false;
			}
			return true;
		}

		public void ArrowPressed(FenteRaChannelContainer self) {}
	}
	
	/// <summary>
	/// Polls until the base container holds at least one banner, then lays everything out once and
	/// enters the starting fold state.
	/// </summary>
	private class WaitForBanners : State {
		public void EnterState(FenteRaChannelContainer self) {
			// Checks at once on entry since banners may already be present; otherwise the
			// container's Update calls Update each frame.
			Update(self);
		}
		public void LeaveState(FenteRaChannelContainer self) {}
		
		public void Update(FenteRaChannelContainer self) {
			if (self.banners.Count > 0) {
				// A custom interface that is not Enabled removes the whole object; the return
				// keeps the layout code from running on it.
				if (self.customInterface != null && !self.customInterface.Enabled) {
					// we will remove ourselves for now
					Destroy (self.gameObject);
					return;
				}
				// place banners and setup buttons
				self.SetCurrent(0);
				// SetCurrent(0) above must run first: every Setup call measures currentBanner, and
				// each indicator reads it to know whether it starts selected.
				SetupBorders(self);
				SetupButtons(self, -10, 3001);
				SetupLogo(self, -10, 3002);
				SetupFoldout(self, -20, 3003);
				SetupFoldoutExtra(self);
				// Indicators must exist before the state change below, because Folded and UnFolded
				// send OnFold to them on entry.
				SetupTVs(self, -20, 3003);

				// Without a custom interface the strip always starts folded.
				if (self.customInterface != null) {
					if (self.customInterface.FoldedByDefault) {
						self.ChangeState(new Folded());
					} else {
						self.ChangeState(new UnFolded());	
					}
				} else {
					self.ChangeState(new Folded());
				}
			}
		}
		
		private static void SetupBorders(FenteRaChannelContainer self) {
			self.borders.UpdateTransforms(self.currentBanner);
		}
		
		/// <summary>
		/// Arrows sit one full arrow width outside the banner's edges: banner half-width 100 and
		/// arrow half-width 6 put them at x = -112 and 112, shifted by zOffset in z.
		/// </summary>
		private static void SetupButtons(FenteRaChannelContainer self, float zOffset, int renderqueue) {
			float bannerWidth = self.currentBanner.collider.bounds.extents.x;
			Vector3 pos = self.currentBanner.transform.localPosition;
			pos.z += zOffset;
			
			pos.x = -bannerWidth - self.leftButton.collider.bounds.extents.x*2;
			self.leftButton.transform.localPosition = pos;
			
			pos.x = bannerWidth + self.rightButton.collider.bounds.extents.x*2;
			self.rightButton.transform.localPosition = pos;
			
			// we need to set the material sorting order now
			self.leftButton.renderer.material.renderQueue = renderqueue;
			self.rightButton.renderer.material.renderQueue = renderqueue;
			
			// and the collider
			BoxCollider leftButtonsCollider = self.leftButton.collider as BoxCollider;
			BoxCollider rightButtonsCollider = self.rightButton.collider as BoxCollider;
			// Colliders are resized in local units and shifted half a unit along x; the right
			// button's negative x scale mirrors that shift, so the two hit areas are mirror
			// images.
			leftButtonsCollider.size = new Vector3(2, 2, 1);
			rightButtonsCollider.size = new Vector3(2, 2, 1);
			leftButtonsCollider.center = new Vector3(0.5f, 0, 0);
			rightButtonsCollider.center = new Vector3(0.5f, 0, 0);
		}

		/// <summary>
		/// The tab sits on the opposite side of the banner from the indicators: x just right of the
		/// logo (banner left edge + full logo width + half tab width), y beyond the bottom edge for
		/// Bottom docking or the top edge for Top.
		/// </summary>
		private static void SetupFoldout(FenteRaChannelContainer self, float zOffset, int renderqueue) {
			Vector3 pos = self.currentBanner.transform.localPosition;
			float bannerWidth = self.currentBanner.collider.bounds.extents.x;
			float bannerHeight = self.currentBanner.collider.bounds.extents.y;
			pos = self.currentBanner.transform.localPosition;
			pos.x = -bannerWidth + self.logoTexture.collider.bounds.extents.x*2 + self.foldout.collider.bounds.extents.x;
			if (self.dock == DockType.Bottom) {
				pos.y = -bannerHeight - self.foldout.collider.bounds.extents.y;
			} else {
				pos.y = bannerHeight + self.foldout.collider.bounds.extents.y;
			}
			pos.z += zOffset;
			
			self.foldout.transform.localPosition = pos;
			
			self.foldout.renderer.material.renderQueue = renderqueue;

			BoxCollider foldoutCollider = self.foldout.collider as BoxCollider;
			foldoutCollider.size = new Vector3(2, 2, 1);
			// Initial hit-box offset; Folded and UnFolded replace it together with the tab's
			// rotation.
			foldoutCollider.center = new Vector3(0, -0.5f,0);
		}

		/// <summary>
		/// Sizes the invisible button to the banner's full width and height and only then reads its
		/// bounds for the offset, leaving a banner-sized area directly beyond the tab's edge.
		/// </summary>
		private static void SetupFoldoutExtra(FenteRaChannelContainer self) {
			Vector3 pos = self.currentBanner.transform.localPosition;
			float bannerHeight = self.currentBanner.collider.bounds.extents.y;

			self.extraFoldoutCollider.transform.localScale = new Vector3(
				self.currentBanner.collider.bounds.extents.x*2,
				self.currentBanner.collider.bounds.extents.y*2,
				1);

			pos = self.currentBanner.transform.localPosition;
			if (self.dock == DockType.Bottom) {
				pos.y = -bannerHeight - self.extraFoldoutCollider.collider.bounds.extents.y;
			} else {
				pos.y = bannerHeight + self.extraFoldoutCollider.collider.bounds.extents.y;
			}

			self.extraFoldoutCollider.transform.localPosition = pos;
		}
		
		/// <summary>
		/// The logo is left-aligned with the banner's left edge and uses the tab's half-height for
		/// y, so both share one y centre.
		/// </summary>
		private static void SetupLogo(FenteRaChannelContainer self, float zOffset, int renderqueue) {
			Vector3 pos = self.currentBanner.transform.localPosition;
			float bannerWidth = self.currentBanner.collider.bounds.extents.x;
			float bannerHeight = self.currentBanner.collider.bounds.extents.y;
			pos = self.currentBanner.transform.localPosition;
			pos.x = -bannerWidth + self.logoTexture.collider.bounds.extents.x;
			if (self.dock == DockType.Bottom) {
				pos.y = -bannerHeight - self.foldout.collider.bounds.extents.y;
			} else {
				pos.y = bannerHeight + self.foldout.collider.bounds.extents.y;
			}

			pos.z += zOffset;
			self.logoTexture.transform.localPosition = pos;

			// render queue!
			self.logoTexture.renderer.material.renderQueue = renderqueue;
		}

		/// <summary>
		/// Creates indicators in banner order, handing each its slot index.
		/// </summary>
		private static void SetupTVs(FenteRaChannelContainer self, float zOffset, int renderqueue) {
			// one button for each banner
			for (int i = 0; i < self.banners.Count; ++i) {
				CrossMarketBanner banner = self.banners[i];

				// Slots are assigned in reverse: with three banners the first gets slot 2
				// (leftmost) and the last slot 0 (at the right edge), so markers read left to
				// right in banner order.
				FenteRaChannelTV ad = new FenteRaChannelTV(self, banner, zOffset, renderqueue, self.banners.Count - 1 - i);
				self.tv.Add(ad);
			}
		}
		
		public void Foldout(FenteRaChannelContainer self) {}
		/// <summary>
		/// Reports unfolded only when a custom interface asks not to start folded, so SetCurrent(0)
		/// during setup already counts the first banner as viewed in that case.
		/// </summary>
		public bool IsFolded(FenteRaChannelContainer self) { 
			if (self.customInterface != null && !self.customInterface.FoldedByDefault) {
				return false;
			}
			return true;
		}

		public void ArrowPressed(FenteRaChannelContainer self) {}
	}
	
	/// <summary>
	/// Collapsed at FoldedPosition; the tab or the banner-sized invisible button starts the opening
	/// slide.
	/// </summary>
	private class Folded : State {
		public void EnterState(FenteRaChannelContainer self) {
			self.extraFoldoutCollider.Enabled = true;
			foreach (FenteRaChannelTV ad in self.tv) {
			    ad.OnFold(true);
			}

			// TransitionTo stops interpolating without writing its end point, so this assignment
			// lands the strip exactly.
			self.transform.position = self.FoldedPosition;
			
			// rotate the foldout button
			self.foldout.transform.localRotation = Quaternion.Euler(0, 0, self.unfoldedRotation[self.dock] + 180);
			// The tab is turned 180° from its open angle while its hit-box centre is negated; a
			// half turn about z also negates local offsets, so the hit box stays on the same side
			// in both states, e.g. Top docking: angle 180 with centre (0,-0.5) and angle 0 with
			// centre (0,0.5) both give (0,0.5).
			BoxCollider fc = self.foldout.collider as BoxCollider;
			fc.center = self.foldedCenterOffset;
			
			// After setup this is the first point where arrows, logo and frame are drawn.
			self.Visible = true;
		}
		/// <summary>
		/// Applies the open tab look as soon as the slide begins; UnFolded.EnterState repeats it.
		/// </summary>
		public void LeaveState(FenteRaChannelContainer self) {
			self.extraFoldoutCollider.Enabled = false;

			self.foldout.transform.localRotation = Quaternion.Euler(0, 0, self.unfoldedRotation[self.dock]);
			BoxCollider fc = self.foldout.collider as BoxCollider;
			fc.center = self.foldedCenterOffset * -1;	
		}

		public void Update(FenteRaChannelContainer self) {}

		/// <summary>
		/// Slides from the folded to the open position with UnfoldedTween, then enters a new
		/// UnFolded.
		/// </summary>
		public void Foldout(FenteRaChannelContainer self) {
			self.ChangeState(new TransitionTo(new UnFolded(),
				self.FoldedPosition,
				self.UnfoldedPosition,
				self.UnfoldedTween));
		}
		public bool IsFolded(FenteRaChannelContainer self) { return true; }
		public void ArrowPressed(FenteRaChannelContainer self) {}
	}

	/// <summary>
	/// Timed slide of the whole container between two world positions; tab presses do nothing until
	/// it finishes, and it reports unfolded.
	/// </summary>
	private class TransitionTo : State {
		private Vector3 from = Vector3.zero;
		private Vector3 to = Vector3.zero;
		private State nextState;
		private float startTime;
		private FoldTween tween;

		public TransitionTo(State nextState, Vector3 from, Vector3 to, FoldTween tween) {
			this.nextState = nextState;
			this.from = from;
			this.to = to;
			this.tween = tween;
		}

		public void EnterState(FenteRaChannelContainer self) {
			self.transform.position = from;
			self.Visible = true;
			startTime = Now;
		}
		public void LeaveState(FenteRaChannelContainer self) {}

		/// <summary>
		/// Each frame before the duration ends, an eased t from elapsed time places the strip
		/// between from and to via Lerp, which clamps t to 0..1; on the first frame after, control
		/// passes to the next state, whose EnterState writes the final position.
		/// </summary>
		public void Update(FenteRaChannelContainer self) {
			float elapsed = Now - startTime;
			if (elapsed >= tween.duration) {
				self.ChangeState(nextState);
			} else {
				float t = Equations.ChangeFloat(elapsed, 0f, 1f, tween.duration, tween.ease);
				self.transform.position = Vector3.Lerp(from, to, t);
			}
		}

		public void Foldout(FenteRaChannelContainer self) {}

		/// <summary>
		/// Reporting unfolded means a SetCurrent during the slide counts the banner as viewed;
		/// FoldOut calls SetCurrent right after starting a slide in either direction.
		/// </summary>
		public bool IsFolded(FenteRaChannelContainer self) { return false; }
		public void ArrowPressed(FenteRaChannelContainer self) {}
	}

	/// <summary>
	/// Open state: advances the banner every 7.5 s until an arrow is pressed; each unfold creates a
	/// new instance, so cycling resumes then.
	/// </summary>
	private class UnFolded : State {
		private float startTime;
		private float duration = 7.5f;
		private bool cycle = true;

		public void EnterState(FenteRaChannelContainer self) {
		    foreach (FenteRaChannelTV ad in self.tv) {
		        ad.OnFold(false);
		    }

			self.transform.position = self.UnfoldedPosition;

			self.foldout.transform.localRotation = Quaternion.Euler(0, 0, self.unfoldedRotation[self.dock]);
			BoxCollider fc = self.foldout.collider as BoxCollider;
			fc.center = self.foldedCenterOffset * -1;
			
			self.Visible = true;

			// The cycle timer starts when the strip is fully open.
			startTime = Now;
		}
		public void LeaveState(FenteRaChannelContainer self) {
			self.foldout.transform.localRotation = Quaternion.Euler(0, 0, self.unfoldedRotation[self.dock]+180);
			BoxCollider fc = self.foldout.collider as BoxCollider;
			fc.center = self.foldedCenterOffset;
		}

		/// <summary>
		/// Wraps past the last banner: with three banners index 2 goes to 0. The timer restarts
		/// from the moment of the switch.
		/// </summary>
		public void Update(FenteRaChannelContainer self) {
			if (this.cycle) {
				float elapsed = Now - startTime;
				if (elapsed >= duration) {
					startTime = Now;
					int i = self.index;
					i = (i + 1) % self.banners.Count;
					self.SetCurrent(i);
				}
			}
		}

		public void Foldout(FenteRaChannelContainer self) {
			self.ChangeState(new TransitionTo(new Folded(),
				self.UnfoldedPosition,
				self.FoldedPosition,
				self.FoldedTween));
		}

		public bool IsFolded(FenteRaChannelContainer self) { return false; }
		/// <summary>
		/// Arrow presses end auto-cycling for this open period only.
		/// </summary>
		public void ArrowPressed(FenteRaChannelContainer self) { this.cycle = false; }
	}
	
	private State currentState = new NullState();
	
	/// <summary>
	/// Init and WaitForBanners call this again from their EnterState; the inner change completes
	/// first, and the outer call then returns with the newest state in place.
	/// </summary>
	private void ChangeState(State nextState) {
		if (currentState != null)
			currentState.LeaveState(this);

		currentState = nextState;

		if (currentState != null)
			currentState.EnterState(this);
	}
	


	/// <summary>
	/// Object of the most recently started container; the static Enabled property acts on it, and
	/// OnDestroy clears it.
	/// </summary>
	private static GameObject instance = null;

	/// <summary>
	/// Reads the optional custom interface before Init so WaitForBanners and IsFolded can consult
	/// it.
	/// </summary>
	void Start() {
		instance = this.gameObject;
		customInterface = GetComponent<FenteRaChannelCustomInterface>();
		ChangeState(new Init());
	}
	
	void OnDestroy() {
		instance = null;
	}

	/// <summary>
	/// Reports false when no container exists; setting it then does nothing.
	/// </summary>
	public static bool Enabled {
		get {
			if (instance!=null)
				return instance.active;
			return false;
		}
		set {
			if (instance != null)
				instance.SetActiveRecursively(value);
		}
	}

    /// <summary>
    /// Adds nothing beyond the base behaviour.
    /// </summary>
    public override void AddBanner(MetricsManagerScript.Banner desc, float scale) {
        base.AddBanner(desc, scale);
    }

	/// <summary>
	/// Clamps rather than wraps: at the first banner Previous re-selects index 0. Either arrow then
	/// tells the state, which stops auto-cycling when open.
	/// </summary>
	private void Previous() {
		int i = Math.Max(index-1, 0);
		SetCurrent(i);
		currentState.ArrowPressed(this);
	}
	
	private void Next() {
		int i = Math.Min(index+1, banners.Count-1);
		SetCurrent(i);
		currentState.ArrowPressed(this);
	}
	
	/// <summary>
	/// Position in banners of the shown banner; written only by SetCurrent.
	/// </summary>
	private int index = 0;
	/// <summary>
	/// The state's fold toggle runs first so SetCurrent then sees the new state's IsFolded answer.
	/// </summary>
	private void FoldOut() {
		currentState.Foldout(this);
		SetCurrent(index);	// banners do not update visibility of the tv indicators
	}

	/// <summary>
	/// Per frame: state logic, then each indicator's animation, then the one-time check that turns
	/// the view on.
	/// </summary>
	private void Update() {
		currentState.Update(this);
		foreach (FenteRaChannelTV ad in this.tv)
			ad.Update(this);

		// show the view once every banner has loaded
		if (banners.Count > 0 && cameraObject != null && !cameraObject.active) {
			// &= keeps the flag false once any banner is not loaded, so the view stays off until a
			// frame where all report loaded.
			bool allLoaded = true;
			foreach (CrossMarketBanner banner in banners)
				allLoaded &= banner.IsLoaded;
			if (allLoaded)
				cameraObject.active = true;
		}
	}
	
	/// <summary>
	/// Arrows show only where a move is possible: with one banner neither is drawn; with three the
	/// left is hidden at index 0 and the right at index 2. Only renderers change; colliders are
	/// left as they are.
	/// </summary>
	private bool Visible {
		set {
			Enable(leftButton, value && index > 0);
			Enable(rightButton, value && index < banners.Count-1);
			Enable(foldout, value);
			Enable(logoTexture, value);
			borders.visible = value;
		}
	}
	
	/// <summary>
	/// Switches only the renderer of a piece.
	/// </summary>
	private static void Enable(CrossMarketObject obj, bool enabled) {
		obj.renderer.enabled = enabled;
	}
	
	private void Drag(Ray ray) {
	}
	
	/// <summary>
	/// Shows the banner at index and hides the rest, records it in currentBanner, reports a view
	/// unless the state says folded, lets each indicator react and recomputes what is drawn; the
	/// shown banner is moved to the local origin that all layout measures from.
	/// </summary>
	private void SetCurrent(int index) {
		this.index = index;
		currentBanner = null;
		
		for (int i = 0; i < banners.Count; ++i) {
			CrossMarketBanner banner = banners[i];
			bool setActive = index == i;
			
			// enable/disable renderers
			Enable(banner, setActive);

			if (index == i) {
				currentBanner = banners[i];
				// A banner shown while folded is not counted as viewed.
				if (!currentState.IsFolded(this)) {
					currentBanner.OnView();
				}
			}
		}

        // Runs after the loop so indicators compare against the final currentBanner.
        foreach (FenteRaChannelTV ad in this.tv)
            ad.OnSelect(currentBanner);

		this.Visible = currentBanner != null;
		this.currentBanner.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Tab hit-box centre while folded; its negation is used while open.
	/// </summary>
	private Vector3 foldedCenterOffset = new Vector3(0, -0.5f,0);
	private GameObject cameraObject;

    /// <summary>
    /// Tab angle in degrees when open, per dock side; folded adds 180.
    /// </summary>
    private Dictionary<DockType, float> unfoldedRotation = new Dictionary<DockType, float>(){
            {DockType.Top, 0},
            {DockType.Bottom, 180}
    };

	private Vector3? _foldedPosition = null;
	/// <summary>
	/// Computed on the first read with a banner present and cached; before that it returns the zero
	/// vector uncached. With Bottom docking, Screen.height 768 and banner y scale 100: edge y =
	/// -384, folded y = -334.
	/// </summary>
	private Vector3 FoldedPosition {
		get {
			if (_foldedPosition.HasValue) {
				return _foldedPosition.Value;
			}
			if (currentBanner != null) {
				Vector3 pos = this.DockEdgePosition;
				switch (dock) {
					case DockType.Bottom:
						pos.y += currentBanner.transform.localScale.y/2; break;
					case DockType.Top:
						pos.y -= currentBanner.transform.localScale.y/2; break;
				}
				_foldedPosition = pos;
				return pos;
			}
			return default(Vector3);
		}
	}

	private Vector3? _unfoldedPosition = null;
	/// <summary>
	/// Same caching; the same example gives y = -434, and Top docking flips the signs. Later
	/// changes of dock, screen size or banner do not update either cache.
	/// </summary>
	private Vector3 UnfoldedPosition {
		get {
			if (_unfoldedPosition.HasValue) {
				return _unfoldedPosition.Value;
			}
			if (currentBanner != null) {
				Vector3 pos = this.DockEdgePosition;
				switch (dock) {
					case DockType.Bottom:
						pos.y -= currentBanner.transform.localScale.y/2; break;
					case DockType.Top:
						pos.y += currentBanner.transform.localScale.y/2; break;
				}
				_unfoldedPosition = pos;
				return pos;
			}
			return default(Vector3);
		}
	}

    /// <summary>
    /// Keeps the current x and z and puts y at the docked screen edge, treating the screen centre
    /// as y = 0; Screen.height / 2 is integer division, so a height of 767 gives 383.
    /// </summary>
    private Vector3 DockEdgePosition {
        get {
			Vector3 pos = this.transform.position;
			switch (dock) {
				case DockType.Bottom:
                    pos.y = -Screen.height / 2;
                    break;
				case DockType.Top:
                    pos.y = Screen.height / 2;
                    break;
			}
            return pos;
        }
    }

    /// <summary>
    /// Real time since startup, so fold slides, cycling and bounces keep running when
    /// Time.timeScale changes.
    /// </summary>
    private static float Now {
        get { return Time.realtimeSinceStartup; }
    }
}
