namespace WIUtils
{
	/// <summary>
	/// The LanleTix singletons under the other name.
	/// </summary>
	public static class Singleton<T> where T : LanleTix.Singleton<T>
	{
		public static T Me => LanleTix.Singleton<T>.Me;
	}
}
