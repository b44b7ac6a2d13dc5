/*
 * Pairs each public static event with a private static method that raises it. The method forwards
 * its argument unchanged and does nothing when no handler is subscribed. Events come as success
 * and failure pairs for login, dialogs, Graph and REST requests, image uploads and token
 * extension, and failures carry an error string. Because the events are static, a handler stays
 * subscribed until it removes itself.
 */
using UnityEngine;
using System;
using System.Collections;

/**
* Provides an outlet for both the iOS and Android builds of the SDK to call back to
*/
public static class FacebookWrapperManager
{
	public static event Action authDidSucceedEvent            ;
	public static event Action<string> authDidFailedEvent     ;
	/// <summary>
	/// Checks for subscribers first, because invoking an event that has no handlers would throw a
	/// NullReferenceException.
	/// </summary>
	static void authDidSucceed(){
		if (authDidSucceedEvent != null)
			authDidSucceedEvent();
	}

	static void authDidFailed( string error ){
		if (authDidFailedEvent != null)
			authDidFailedEvent( error );
	}




	/// <summary>
	/// Dialogs have three outcomes: success carries the returned query string, cancellation carries
	/// nothing, and failure carries an error.
	/// </summary>
	public static event Action<string> dialogDidSucceedEvent  ;
	public static event Action dialogWasCancelledEvent        ;
	public static event Action<string> dialogDidFailEvent     ;
	static void dialogDidSucceed( string querystring ){
		if(dialogDidSucceedEvent != null)
			dialogDidSucceedEvent( querystring );
	}
	static void dialogWasCancelled(){
		if(dialogWasCancelledEvent != null)
			dialogWasCancelledEvent();
	}
	static void dialogDidFail( string error ){
		if(dialogDidFailEvent != null)
			dialogDidFailEvent( error );
	}




	/// <summary>
	/// Graph and REST successes pass their result as object, so handlers must cast it to the type
	/// they expect.
	/// </summary>
	public static event Action<object> graphRequestDidSucceedEvent  ;
	public static event Action<string> graphRequestDidFailEvent     ;
	static void graphRequestDidSucceed( object obj ){
		if(graphRequestDidSucceedEvent != null)
			graphRequestDidSucceedEvent( obj );
	}

	static void graphRequestDidFail( string error ){
		if(graphRequestDidFailEvent != null)
			graphRequestDidFailEvent( error );
	}




	public static event Action<object> restRequestDidSucceedEvent  ;
	public static event Action<string> restRequestDidFailEvent     ;
	static void restRequestDidSucceed( object result ){
		if (restRequestDidSucceedEvent != null)
			restRequestDidSucceedEvent( result );
	}
	static void restRequestDidFail( string error ){
		if (restRequestDidFailEvent != null)
			restRequestDidFailEvent( error );
	}




	/// <summary>
	/// Upload success delivers its result as a Hashtable rather than as object.
	/// </summary>
	public static event Action<Hashtable> imageUploadDidSucceedEvent	;
	public static event Action<string> imageUploadDidFailEvent			;
	static void imageUploadDidSucceed( Hashtable result ){
		if (imageUploadDidSucceedEvent != null)
			imageUploadDidSucceedEvent( result );
	}
	static void imageUploadDidFail( string error ){
		if (imageUploadDidFailEvent != null)
			imageUploadDidFailEvent( error );
	}




	/// <summary>
	/// Token extension success carries no data, while failure carries an error string.
	/// </summary>
	public static event Action extendAccessTokenSucceededEvent	;
	public static event Action<string> extendAccessTokenFailedEvent			;
	static void extendAccessTokenSucceeded(){
		if (extendAccessTokenSucceededEvent != null)
			extendAccessTokenSucceededEvent();
	}
	static void extendAccessTokenFailed( string error ){
		if (extendAccessTokenFailedEvent != null)
			extendAccessTokenFailedEvent( error );
	}
}
