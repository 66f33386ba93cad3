using System;

public class HelperFunctions
{
	/// <summary>
	/// Creates a manager singleton through its constructor, which may be private.
	/// </summary>
	public static T CreateManager<T>()
	{
		return (T)Activator.CreateInstance(typeof(T), true);
	}
}
