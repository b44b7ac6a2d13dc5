/*
 * Fetches a small text file from a configurable address and, if its trimmed contents are an
 * absolute http or https address, opens that address with Application.OpenURL. LinkToAppStore must
 * be called to create the download and start the coroutine. The coroutine then releases the
 * download and removes this component. Dispose releases a download that is still held.
 */
using UnityEngine;
using System.Collections;
using System;

public class AppStoreLinker : MonoBehaviour, IDisposable
{
    UnityEngine.WWW    mDownload;
    // The setting APPSTORE_LINK_URL (an environment variable) replaces the default address.
    string mUrlToFindAppStoreLink = Environment.GetEnvironmentVariable("APPSTORE_LINK_URL") ?? "http://dev.studio.example/pyramid/AppStore/AppStoreLink.txt";

    private IEnumerator downloadTextFile()
    {
        // Yielding the WWW suspends the coroutine until the download finishes, so text is read
        // only afterwards.
        yield return mDownload;

        if ( mDownload.text.Length == 0 )
        {
            Debug.Log( "COULD NOT FIND LINK TO APPSTORE" );
        }
        else
        {
            Debug.Log( "LINK TO APPSTORE FOUND" );
        }

        string link = mDownload.text.Trim();

        if ( IsWebLink( link ) )
        {
            Application.OpenURL( link );
        }
        else if ( link.Length > 0 )
        {
            Debug.Log( "LINK TO APPSTORE IS NOT A WEB ADDRESS" );
        }

        mDownload.Dispose();
        mDownload = null;

        // Removes only this component; its game object stays.
        Destroy(this);
    }

    private static bool IsWebLink(string link)
    {
        Uri uri;
        if (!Uri.TryCreate(link, UriKind.Absolute, out uri))
        {
            return false;
        }
        return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
    }

    public void LinkToAppStore()
    {
        mDownload = new WWW(mUrlToFindAppStoreLink);

        StartCoroutine(downloadTextFile());
    }

    #region IDisposable

    ~AppStoreLinker ()
    {
        Dispose(false);
    }

    
    /// <summary>
    /// Implement IDisposable
    /// </summary>
    public void Dispose ()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// Core disposal of the managed and native resources 
    /// </summary>
    /// <param name="bDisposing"></param>
    private void Dispose (bool bDisposing)
    {
        // The download is released only on an explicit Dispose, never from the finalizer.
        if (bDisposing)
        {
            if (mDownload != null)
            {
                mDownload.Dispose();
                mDownload = null;
            }
        }
    }
   
    #endregion
}
