using UnityEngine;
using System;

/// <summary>
/// Saved times of the player: when the video ad may be watched again.
/// </summary>
public class jTimeData : MonoSingleton<jTimeData>
{
	private static string TimeData_VideoAd = "TimeData_VideoAd";

	/// <summary>The video ad waits the given hours from now.</summary>
	public void setVideoAdTime(double hours)
	{
		ES2.Save<long>(DateTime.Now.AddHours(hours).ToBinary(), TimeData_VideoAd);
	}

	public DateTime getVideoAdTime()
	{
		if (!isExistVideoAdTime())
			return DateTime.Now;

		return DateTime.FromBinary(ES2.Load<long>(TimeData_VideoAd));
	}

	public bool isExistVideoAdTime()
	{
		return ES2.Exists(TimeData_VideoAd);
	}
}
