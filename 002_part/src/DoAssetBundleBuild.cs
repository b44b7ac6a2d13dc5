/*
 * Extends DoBuild with one serialized reference to a Scenes component.
 */
using UnityEngine;

public class DoAssetBundleBuild : DoBuild
{
	public Scenes scenes;
}
