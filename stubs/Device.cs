// Stand-ins for the device plug-ins: NativeToolkit (region), PSNBinding (sign-in service), ShadowProjector and ShadowReceiver (renderer components).
using System;
using System.Globalization;
using UnityEngine;

public static class NativeToolkit
{
	public static string GetCountryCode()
	{
		return RegionInfo.CurrentRegion.TwoLetterISORegionName;
	}
}

public class PSNBinding
{
	public static readonly PSNBinding Instance = new PSNBinding();
	public static string signedInPSNId { get; private set; }

	public event Action OnSignIN;

	// Signs a local player in at once
	public static void ConnectToPSNWithNewUser()
	{
		signedInPSNId = "Player1";
		if (Instance.OnSignIN != null) Instance.OnSignIN();
	}

	public static void SignOut()
	{
		signedInPSNId = null;
		if (Instance.OnSignIN != null) Instance.OnSignIN();
	}
}

public class ShadowProjector : MonoBehaviour {}

public class ShadowReceiver : MonoBehaviour {}
