/*
 * Loads an asset of a given System.Type from a bundle path.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface IResourceManager_Bundles
	{
		Object					LoadFromBundle			( string path, System.Type assetType  );
	}
}
