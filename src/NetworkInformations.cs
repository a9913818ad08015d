/*
 * Checks whether the content server can be reached (a request for its versions.json) and tells
 * the registered observers. One instance lives through every scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Lanredor.Network
{
	public class NetworkInformations : MonoBehaviour
	{
		public static NetworkInformations Instance { get; private set; }

		// Content server, ending with '/'.
		public string serverAddress;

		private readonly List<INetworkInformationsObserver> observers = new List<INetworkInformationsObserver>();

		void Awake()
		{
			if (Instance != null)
			{
				DestroyImmediate(gameObject);
			}
			else
			{
				DontDestroyOnLoad(gameObject);
				Instance = this;
			}
		}

		public void SetObserver(INetworkInformationsObserver observer)
		{
			if (!observers.Contains(observer))
				observers.Add(observer);
		}

		public void RemoveObserverByType(System.Type type)
		{
			observers.RemoveAll(o => o.GetType() == type);
		}

		public void StartCheckInternetReachabilityCoroutine(float delay = 0f)
		{
			StartCoroutine(CheckInternetReachability(delay));
		}

		IEnumerator CheckInternetReachability(float delay)
		{
			if (delay > 0)
				yield return new WaitForSeconds(delay);

			UnityWebRequest request = UnityWebRequest.Get(serverAddress + "versions.json");
			yield return request.SendWebRequest();
			bool reachable = !request.isNetworkError && !request.isHttpError;

			// Observers may remove themselves while being told; destroyed ones are dropped.
			observers.RemoveAll(o => o is Object && (Object)o == null);
			foreach (INetworkInformationsObserver observer in observers.ToArray())
			{
				if (observer is Object && (Object)observer == null)
					continue;
				observer.NetworkChecked(reachable);
			}
		}
	}
}
