using System.IO;
using System.Collections.Generic;
using UnityEngine;


/**
* To help debug your app, one can use the Facebook Debugger ( https://developers.facebook.com/tools/debug/ ).
*/

public class FacebookWrapper : MonoBehaviour
{
	/// <summary>
	/// None comes first, so an unset field of this type reads as None (value 0).
	/// </summary>
	public enum FacebookAction
	{
		None,
		Login,
		EndOfChapter
	}

	/// <summary>
	/// Always returns false whatever the id, so callers must handle the not-initialized path.
	/// </summary>
	public static bool Init( string applicationId )
	{
		return false;
	}


	/// <summary>
	/// Initiate the auth process.
	/// If the user has already authorized the app then a login won't be necessary.
	/// </summary>
	public static void Login()
	{
	}


	/// <summary>
	/// Requests the specified permissions. The authDidSucceedEvent will trigger if any of the permissions are accepted.
	/// </summary>
	/// <param name="permissions">Permissions.</param>
	public static void LoginWithRequestedPermissions( string[] permissions )
	{
	}


	/// <summary>
	/// This will clear the currently loaded session
	/// </summary>
	public static void Logout()
	{
	}


 	/// <summary>
	/// Shows the dialog for the specified convenience method. This does show an error popup if there is a problem.
	/// </summary>
	/// <param name="dialogType">Dialog type. See https://developers.facebook.com/docs/reference/dialogs/ for a list of supported types.</param>
	public static void ShowDialog( string dialogType, Dictionary<string, string> parameters )
	{
	}


	/// <summary>
	/// Convenience method for feed dialog that has no params.
	/// </summary>
	public static void ShowPostMessageDialog()
	{
	}


	/// <summary>
	/// Convenience method for feed dialog that supports all params.
	/// </summary>
	public static void ShowPostMessageDialogWithOptions( string link, string linkName, string linkToImage, string caption )
	{
	}


	/// <summary>
	/// Posts an image to your wall, caption is an optional string
	/// </summary>
	/// <param name="pathToImage">Path to image.</param>
	/// <param name="caption">Caption.</param>
	public static void PostImage( string pathToImage, string caption )
	{
	}


	/// <summary>
	/// Posts an image to specific album, caption is an optional string
	/// </summary>
	/// <param name="pathToImage">Path to image.</param>
	/// <param name="caption">Caption.</param>
	/// <param name="albumId">Album id.</param>
	public static void PostImageToAlbum( string pathToImage, string caption, string albumId )
	{
	}


	/// <summary>
	/// Returns the bytes[] of the image at pathToImage
	/// </summary>
	/// <returns>The image from path.</returns>
	/// <param name="pathToImage">Path to image.</param>
	private static byte[] GetImageFromPath( string pathToImage )
	{
		// FileInfo.Length throws FileNotFoundException when the path does not exist, before any
		// stream is opened.
		FileInfo fileInfo = new FileInfo( pathToImage );
		long numBytes = fileInfo.Length;
		// The length is cast to int, so only files under 2 GB fit one ReadBytes call. Both using
		// blocks close the stream on exit or exception.
		using( FileStream fStream = new FileStream( pathToImage, FileMode.Open, FileAccess.Read ) )
		using( BinaryReader br = new BinaryReader( fStream ) )
			return br.ReadBytes( (int)numBytes );
	}


	/// <summary>
	/// Facebook Graph API request
	/// </summary>
	/// <param name="graphPath"> Path for Graph API request. </param>
	/// <param name="httpMethod"> HTTPMethod for Graph API request, it could be GET, POST, or DELETE. </param>
	/// <param name="parameters"> Parameters for Graph API request, it's a key-value pair. </param>
	public static void GraphRequest( string graphPath, string httpMethod, Dictionary<string, string> parameters )
	{
	}


	/// <summary>
	/// Facebook REST API request
	/// </summary>
	/// <param name="restMethod"> Path for Facebook REST API request. </param>
	/// <param name="httpMethod"> HTTPMethod for REST API request, it could be GET, POST, or DELETE. </param>
	/// <param name="parameters"> Parameters for REST API request, it's a key-value pair. </param>
	public static void RestRequest( string restMethod, string httpMethod, Dictionary<string, string> parameters )
	{
	}


	/// <summary>
	/// Always returns an empty string, so there is never a token to send.
	/// </summary>
	public static string GetSessionToken()
	{
		return string.Empty;
	}


	/// <summary>
	/// Always false, so any code gating on a valid session takes the signed-out branch.
	/// </summary>
	public static bool IsSessionValid()
	{
		return false;
	}
}
