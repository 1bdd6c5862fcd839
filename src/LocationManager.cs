/*
 * Reads the device country code once, lowercased, and serves it from a static property afterward.
 */
using UnityEngine;

public class LocationManager
{
	private static bool _initialized;
	public static string location { get { return _location; }}
	private static string _location;
	
	public static void Initialize()
	{
		if (!_initialized)
		{
			SetProperties();
		}
	}
	
	private static void SetProperties()
	{
		_initialized = true;
		_location = NativeToolkit.GetCountryCode().ToLower();
	}
}
