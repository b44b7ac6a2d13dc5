/*
 * Reports whether a network is available; it always returns false.
 */
using UnityEngine;

public static class NetworkUtils {

	public static bool isNetworkAvailable() {
		return false;
	}
}
