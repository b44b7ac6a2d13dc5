/*
 * Posts a dictionary of string fields as a form to one fixed URL and answers through callbacks.
 * SendData lets PreProcessQuery rewrite the fields, then starts a coroutine on the owner that
 * waits for the reply, decodes its JSON, passes it through PostProcessQuery and checks its type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Posts a query's fields to the metrics server and calls back with its decoded JSON answer.
/// MetricsCrypto hooks in to encrypt queries and decrypt answers once keys are exchanged.
/// </summary>
internal class DataExchange
{
    public MetricsCrypto crypto;

    public event Action<IDictionary<string, string>> PreProcessQuery;
    public event Func<object, object> PostProcessQuery;

    private MonoBehaviour owner;
    private string url;

    public DataExchange(MonoBehaviour owner, string url)
    {
        this.owner = owner;
        this.url = url;
    }

    public void SendData<T>(Dictionary<string, string> data, Action<T> onSuccess, Action<string> onError)
    {
        // The handler edits data in place before the form is built, so the fields it adds or
        // replaces are the ones posted.
        if (PreProcessQuery != null) PreProcessQuery(data);

        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> field in data)
        {
            form.AddField(field.Key, field.Value);
        }
        owner.StartCoroutine(Send(new WWW(url, form), onSuccess, onError));
    }

    private IEnumerator Send<T>(WWW download, Action<T> onSuccess, Action<string> onError)
    {
        yield return download;
        string error = download.error;
        string text = download.text;
        // Error and text are copied out first so that the request is released before any callback
        // runs.
        download.Dispose();

        if (!string.IsNullOrEmpty(error))
        {
            if (onError != null) onError(error);
            yield break;
        }

        object response = Json.Deserialize(text);
        if (PostProcessQuery != null) response = PostProcessQuery(response);

        // Only a result of type T reaches onSuccess; a null result, or for T as a dictionary a
        // JSON array, goes to onError.
        if (response is T)
        {
            if (onSuccess != null) onSuccess((T) response);
        }
        else if (onError != null)
        {
            onError("Unexpected answer: " + text);
        }
    }
}
