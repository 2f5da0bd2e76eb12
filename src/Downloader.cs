/*
 * Runs each download as a coroutine on this component and hands the finished WWW back through the
 * request's callback, along with the request's own data.
 */
using UnityEngine;
using System.Collections;
using System;

public class Downloader : MonoBehaviour {

	public void download(DownloadRequest d ){
		StartCoroutine(_download(d));
	}

	IEnumerator _download(DownloadRequest d){
		string request = d.url;

		var www = new WWW(Uri.EscapeUriString(request));

		yield return www;
		
		// The callback runs even when the download failed, so callers must check
		// DownloadResult.error.
		d.DownloadResult = www;
		
		if (d.onFinished != null)
			d.onFinished(d);
	}
}

public class DownloadRequest
{
	public string url { get; set; }
	public Action<DownloadRequest> onFinished { get; set; }
	public WWW  DownloadResult { get; set; }
	public object[] CustomData { get; set; }
}
