/*
 * Holds two static hint flags, reveal and resolve, that callers set and read directly; Initialize
 * only marks the class initialized and does not reset them.
 */
using UnityEngine;
using Calvano.Util;

public class HintManager
{
	private static bool _initialized;
	
	public static bool isReveal  { get { return _isReveal; }}
	public static bool isResolve { get { return _isResolve; }}
	
	private static bool _isReveal;
	private static bool _isResolve;
	
	public static void Initialize()
	{
		if (!_initialized)
		{
			SetProperties();
		}
	}

	public static void SetReveal(bool value)
	{
		_isReveal = value;
	}

	public static void SetResolve(bool value)
	{
		_isResolve = value;
	}
	
	private static void SetProperties()
	{
		_initialized = true;
	}
}
