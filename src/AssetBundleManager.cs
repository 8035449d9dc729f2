using System;
using System.Collections.Generic;
using UnityEngine;
using LanleTix;

/// <summary>
/// Hands out the templates registered in the scene by type and name.
/// </summary>
public class AssetBundleManager : Singleton<AssetBundleManager>
{
	[Serializable]
	public class Asset
	{
		public AssetBundleType type;
		public string name;
		public GameObject asset;
	}

	public List<Asset> assets;

	public T LoadAsset<T>(AssetBundleType type, string name) where T : UnityEngine.Object
	{
		Asset found = assets.Find(a => a.type == type && a.name == name);
		return found == null ? null : found.asset as T;
	}
}
