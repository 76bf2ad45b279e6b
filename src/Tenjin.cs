using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tenjin is a static factory class for creating BaseTenjin instances.
/// </summary>
public static class Tenjin
{
#pragma warning disable 1591
	/// <summary>
	/// Receives the deferred deep link data as string key/value pairs.
	/// </summary>
	public delegate void DeferredDeeplinkDelegate(Dictionary<string, string> deferredLinkData);
#pragma warning restore 1591

	/// <summary>
	/// Cache of one instance per key. The key is the apiKey alone, or "apiKey.sharedSecret" when a
	/// secret is given.
	/// </summary>
	private static Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();

	/// <summary>
	/// Gets a single BaseTenjin instance for the provided apiKey. One instance is maintained for each sharedSecret argument provided.
	/// </summary>
	/// <returns>The instance of BaseTenjin for the provided apiKey.</returns>
	/// <param name="apiKey">Api key.</param>
	public static BaseTenjin getInstance(string apiKey)
	{
		// A null apiKey makes the dictionary lookup throw ArgumentNullException.
		if (!_instances.ContainsKey(apiKey))
		{
			_instances.Add(apiKey, createTenjin(apiKey, null));
		}

		return _instances[apiKey];
	}

	/// <summary>
	/// Gets a single BaseTenjin instance for the provided apiKey. One instance is maintained for each sharedSecret argument provided.
	/// </summary>
	/// <returns>The instance of BaseTenjin.</returns>
	/// <param name="apiKey">Api key.</param>
	/// <param name="sharedSecret">Shared secret.</param>
	public static BaseTenjin getInstance(string apiKey, string sharedSecret)
	{
		// For example "K" and "S" give the key "K.S". A call with a null secret gives "K.", so it
		// gets a separate instance from getInstance("K").
		var key = apiKey + "." + sharedSecret;
		if (!_instances.ContainsKey(key))
		{
			_instances.Add(key, createTenjin(apiKey, sharedSecret));
		}

		return _instances[key];
	}

	private static BaseTenjin createTenjin(string apiKey, string sharedSecret)
	{
		var go = new GameObject("Tenjin");
		// Hidden and kept across scene loads, so the cached component stays valid for the whole
		// session.
		go.hideFlags = HideFlags.HideAndDontSave;
		UnityEngine.Object.DontDestroyOnLoad(go);

		// Each platform builds its own implementation; the editor and other platforms get the debug one.
#if UNITY_ANDROID && !UNITY_EDITOR
		BaseTenjin instance = go.AddComponent<AndroidTenjin>();
#elif UNITY_IOS && !UNITY_EDITOR
		BaseTenjin instance = go.AddComponent<IosTenjin>();
#else
		BaseTenjin instance = go.AddComponent<DebugTenjin>();
#endif

		if (sharedSecret != null)
		{
			instance.Init(apiKey, sharedSecret);
		}
		else
		{
			instance.Init(apiKey);
		}
		return instance;
	}

}
