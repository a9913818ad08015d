/*
 * Runs one GET or POST as a coroutine, sending it up to Attempts times and giving each send
 * Timeout seconds before trying again. If a send throws, retries stop and the exception is kept.
 * The last request and any exception go to the optional callback when the coroutine ends.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace EasyFeedback
{
	public class AsyncWebRequest
	{
		public int Attempts = 3;
		public float Timeout = 15;
		public UnityWebRequest Request;
		private float elapsedTime;
		public Exception UploadException;

		public IEnumerator Post(string uri, WWWForm data, Action<UnityWebRequest, Exception> onFinished = null)
		{
			Request = UnityWebRequest.Post(uri, data);
			yield return sendRequest(() => UnityWebRequest.Post(uri, data));
			if (onFinished != null) onFinished(Request, UploadException);
		}

		public IEnumerator Get(string uri, Action<UnityWebRequest, Exception> onFinished = null)
		{
			Request = UnityWebRequest.Get(uri);
			yield return sendRequest(() => UnityWebRequest.Get(uri));
			if (onFinished != null) onFinished(Request, UploadException);
		}

		/// <summary>
		/// Attempts is counted down and not reset here, so with the defaults one instance sends at
		/// most three times and waits up to about 45 seconds in all.
		/// </summary>
		private IEnumerator sendRequest(Func<UnityWebRequest> newRequest)
		{
			AsyncOperation op = null;
			while (Attempts > 0)
			{
				if (op != null) Request = newRequest();
				Attempts--;
				try { op = Request.Send(); }
				catch (Exception e)
				{
					UploadException = e;
					break;
				}

				// If request timed out, retry
				elapsedTime = 0;
				while (!op.isDone && elapsedTime < Timeout)
				{
					yield return new WaitForEndOfFrame();
					elapsedTime += Time.deltaTime;
				}
				if (op.isDone) break;
			}
		}
	}
}
