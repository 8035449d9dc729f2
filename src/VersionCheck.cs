/// <summary>
/// Version is a static field rather than a const, so it can be reassigned at run time.
/// </summary>
public static class VersionCheck
{
	public static string Version = "1.0.0";
}
