/// <summary>
/// Kinds of template that AssetBundleManager looks up together with a name.
/// </summary>
public enum AssetBundleType
{
	CONTAINERS,
	CHECKOUT
}
