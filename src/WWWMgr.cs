/*
 * Sends form requests as coroutines on one scene object. Each frame it checks whether the request
 * is done, has errored, or has run ninety seconds. It then passes the response text to the success
 * callback or the error string to the failure callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class WWWMgr : MonoBehaviour
{
    public const float TIME_OUT_DURATION = 90.0f;

    private static WWWMgr s_singleton;

    private void Awake()
    {
        s_singleton = this;
    }

    /// <summary>
    /// Returns null until Awake has run on an instance.
    /// </summary>
    public static WWWMgr getInstance()
    {
        return s_singleton;
    }

    public void baseRequest(string url, WWWForm form, Action<string> onSucceeded, Action<string> onFailed)
    {
        StartCoroutine(realRequest(url, form, onSucceeded, onFailed));
    }

    protected IEnumerator realRequest(string url, WWWForm form, Action<string> onSucceeded, Action<string> onFailed)
    {
        var www = new WWW(url, form);

        float duration = 0;
        // Duration adds up frame deltas, so the timeout counts scaled game time.
        while(!(www.isDone || duration >= TIME_OUT_DURATION || www.error != null))
        {
            duration += Time.deltaTime;
            yield return null;
        }

        if (duration <= TIME_OUT_DURATION &&
            www.isDone &&
            www.error == null &&
            !string.IsNullOrEmpty(www.text) &&
            www.bytes != null)
        {
            onSucceeded(www.text);
        }
        else
        {
            // Timeouts and empty bodies with no error also land here and pass a null error.
            onFailed(www.error);
        }

        // Runs after either callback, so the request is released after the callback returns.
        www.Dispose();
    }
}
