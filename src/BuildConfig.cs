/*
 * Holds four build setting strings as a serializable plain data record.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildConfig {
	public string identifier;
	public string appId;
	public string appSecret;
	public string packageName;

	/// <summary>
	/// Fields stay null until assigned or filled by deserialization.
	/// </summary>
	public BuildConfig() {

	}
}
