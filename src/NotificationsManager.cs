using UnityEngine;

/// <summary>
/// The player's choice of notifications, kept in PlayerPrefs.
/// </summary>
public static class NotificationsManager
{
	public static bool notificationsActive
	{
		get
		{
			return PlayerPrefs.GetInt("notificationsActive", 1) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("notificationsActive", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
