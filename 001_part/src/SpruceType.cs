/*
 * Declares a three-value enumeration: none, first set and second set.
 */
using UnityEngine;

public enum SpruceType {
	SpruceType_None,
	SpruceType_FirstSet,
	SpruceType_SecondSet
}
