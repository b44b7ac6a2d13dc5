/*
 * Declares five tween kinds: position, rotation, alpha, sprite alpha and scale.
 */
using UnityEngine;

public enum TweenType {
	TweenPosition,
	TweenRotation,
	TweenAlpha,
	TweenSpriteAlpha,
	TweenScale
}
