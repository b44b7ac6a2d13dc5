using UnityEngine;
using System.IO;

public static class LevelElementFactory
{
	/// <summary>
	/// Reads the level's mask image ("Road" or "Water") from the SVN working copy and puts it on the
	/// background material as _RoadMask or _WaterMask; a missing file leaves the mask as it was.
	/// </summary>
	public static void LoadMaskFromSVN(string mask, int level)
	{
		WWW file = new WWW("file://" + Path.GetFullPath(SVNUtils.MaskPath(level, mask)));
		while (!file.isDone)
		{
		}
		if (file.error == null)
		{
			GameObject.Find("BackgroundLevel").renderer.material.SetTexture("_" + mask + "Mask", file.texture);
		}
		file.Dispose();
	}
}
