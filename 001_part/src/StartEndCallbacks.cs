/*
 * Declares start and end callback delegates that each take the target GameObject and return
 * nothing.
 */
using UnityEngine;

public delegate void OnStartCallback(GameObject target);
public delegate void OnEndCallback(GameObject target);
