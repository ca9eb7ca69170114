/*
 * Lazily loads the single AssetReference asset from Resources on first access to Instance and
 * caches it in a static field for later calls.
 */
using UnityEngine;

public class AssetReference : ScriptableObject {

	private const string PATH = "AssetReference/asset_reference";

	private const string EDITOR_PATH = "_Game/_Generated/Resources/AssetReference/asset_reference.asset";
	
	private static AssetReference _instance;

	public static AssetReference Instance
	{
		get
		{
			if (_instance == null)
				_instance = Resources.Load<AssetReference>(PATH);

			return _instance;
		}
	}
}
