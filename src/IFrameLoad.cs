using System.Collections.Generic;

/// <summary>
/// Anything that names the asset bundles it needs, so the scene's loaders can load them before
/// the scene appears.
/// </summary>
public interface IFrameLoad
{
	List<string> AssetsToLoad();
}
