/*
 * Downloads URLs with Unity's WWW, each starting as soon as it is queued, under a hidden object
 * that CheckInstance creates once and keeps across scene loads. Keyed requests wait in requests
 * until IsDone runs Check, which restarts a failed download while retries remain; PopResponse then
 * wraps the WWW in a WebResponse and drops the key. Callback requests wait in callbackRequests,
 * which Update polls every frame until each one reports its error, bytes or text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Shared;

/// <summary>
/// 웹 다운로드 대기열. 이름(key)으로 요청하고 IsDone/GetProgress 로 확인한 뒤 PopResponse 로 결과를 가져가거나,
/// 콜백으로 결과를 받는다. 실패하면 retry 횟수만큼 다시 받는다.
/// </summary>
public class WebManager : MonoBehaviour
{
	class WebRequest
	{
		public string key;
		public string url;
		public int retry;
		public WWW www;
		public bool done;
		public Action<string> onText;
		public Action<byte[]> onBytes;
		public Action<string> onError;
	}

	static WebManager instance;
	static Dictionary<string, WebRequest> requests = new Dictionary<string, WebRequest>();
	static List<WebRequest> callbackRequests = new List<WebRequest>();

	static void CheckInstance()
	{
		if (instance != null) return;
		GameObject go = new GameObject("WebManager");
		instance = go.AddComponent<WebManager>();
		DontDestroyOnLoad(go);
	}

	static WebRequest Start(string key, string url, int retry)
	{
		CheckInstance();
		WebRequest req = new WebRequest();
		req.key = key;
		req.url = url;
		req.retry = retry;
		req.www = new WWW(url);
		return req;
	}

	public static void EnqueueWebRequest(string url)
	{
		EnqueueWebRequest(url, url, 0);
	}

	public static void EnqueueWebRequest(string key, string url, int retry = 0)
	{
		WebRequest old;
		// A key already in use has its download disposed and replaced, so the last request under a
		// key is the one kept.
		if (requests.TryGetValue(key, out old) && old.www != null)
			old.www.Dispose();
		requests[key] = Start(key, url, retry);
	}

	public static void EnqueueWebRequestCallback(string url, Action<string> onSucceed, Action<string> onError, int retry = 0)
	{
		WebRequest req = Start(url, url, retry);
		req.onText = onSucceed;
		req.onError = onError;
		callbackRequests.Add(req);
	}

	public static void EnqueueWebRequestCallback(string url, Action<byte[]> onSucceed, Action<string> onError, int retry = 0)
	{
		WebRequest req = Start(url, url, retry);
		req.onBytes = onSucceed;
		req.onError = onError;
		callbackRequests.Add(req);
	}

	/// <summary>
	/// Update does not poll keyed requests, so only calls here notice a failure and start a retry.
	/// </summary>
	public static bool IsDone(string key)
	{
		WebRequest req;
		if (!requests.TryGetValue(key, out req)) return false;
		Check(req);
		return req.done;
	}

	public static float GetProgress(string key)
	{
		WebRequest req;
		if (!requests.TryGetValue(key, out req)) return 0f;
		// Reads progress without calling Check, so it never starts a retry.
		return req.done ? 1f : req.www.progress;
	}

	// 결과를 꺼내고 대기열에서 뺀다. 없는 이름이면 null.
	public static WebResponse PopResponse(string key)
	{
		WebRequest req;
		if (!requests.TryGetValue(key, out req)) return null;
		requests.Remove(key);
		return new WebResponse(req.www);
	}

	// 끝난 요청은 실패했고 재시도가 남았으면 다시 받는다
	static void Check(WebRequest req)
	{
		if (req.done || !req.www.isDone) return;
		if (req.www.error != null && req.retry > 0)
		{
			req.retry--;
			req.www.Dispose();
			req.www = new WWW(req.url);
			return;
		}
		req.done = true;
	}

	void Update()
	{
		for (int i = 0; i < callbackRequests.Count; i++)
		{
			WebRequest req = callbackRequests[i];
			Check(req);
			if (!req.done) continue;
			// The i-- stops the next entry from being skipped, and the request leaves the list
			// before its callback runs.
			callbackRequests.RemoveAt(i--);
			if (req.www.error != null)
			{
				if (req.onError != null) req.onError(req.www.error);
			}
			else if (req.onBytes != null)
				req.onBytes(req.www.bytes);
			else if (req.onText != null)
				req.onText(req.www.text);
		}
	}
}
