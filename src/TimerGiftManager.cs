/*
 * Tracks when the next free diamond gift is due, as a whole-second timestamp from GetCurrentTime
 * saved in PlayerPrefs. Start loads it and begins a once-a-second loop that sets the gift button
 * to a countdown or to "GET DIAMONDS". The same loop refreshes every AvailableSomething. IncTimer
 * moves the due time forward and schedules an Android notification for it; ResetTimer makes the
 * gift available now and cancels notifications.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using System;

public class TimerGiftManager : MonoBehaviour {

	public static TimerGiftManager instance = null;

	void Awake (){
		if (instance == null) {
			Debug.Log ("GooglePlayServicesManager init");
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}

	public int timeForGift;

    // Use this for initialization
    void Start ()
	{
        LoadTimeForGift ();
        UpdateEverySecond ();
	}
		
	void LoadTimeForGift(){
		// With nothing saved, the default is one second in the past, so the gift is available on
		// first launch.
		timeForGift = PlayerPrefs.GetInt ("TimeToGift", GetCurrentTime () - 1);
	}

	void SaveTimeForGift(){
		PlayerPrefs.SetInt ("TimeToGift", timeForGift);

		NotificationManager.CancelAll ();
		// The delay is the seconds left until the gift is due, so the notification fires as it
		// unlocks; CancelAll first leaves only this one pending.
		NotificationManager.SendWithAppIcon (TimeSpan.FromSeconds (GetLeftSecondsForGift ()),
			"Get your gift",
			"Get your free 50 diamonds",
			new Color (1f, 1f, 1f),
			NotificationIcon.Bell);
	}

    void UpdateEverySecond()
    {
        if (IsAvailableGift ()) 
		{
			RefreshGiftButtons ("GET DIAMONDS", true);
		} 
		else 
		{
			RefreshTimer ();
		}

		// The method schedules itself again by name, which forms the one-second loop; the Invoke
		// string must match the method name.
		Invoke ("UpdateEverySecond", 1.0f);

        RefreshAllAvailables ();
    }

	public void RefreshTimer(){
		int seconds = GetLeftSecondsForGift ();
		// Example: 3725 seconds left gives 1 hour, 62 % 60 = 2 minutes and 5 seconds, shown as
		// "01:02:05".
		int hour = seconds / 3600;
		int minutes = (seconds / 60) % 60;
		seconds = seconds % 60;
		RefreshGiftButtons(string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minutes, seconds), false);
	}

	public bool IsAvailableGift()
	{
		// The comparison is strictly greater, so the gift unlocks once the current second passes
		// timeForGift.
		return (TimerGiftManager.GetCurrentTime () > timeForGift);
	}

	public int GetLeftSecondsForGift()
	{
		return timeForGift - TimerGiftManager.GetCurrentTime();
	}

	public static int GetCurrentTime()
	{
		DateTime epochStart =  new System.DateTime(2010, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		double currentEpochTime = (System.DateTime.UtcNow - epochStart).TotalSeconds;

		// Fractional seconds are dropped by the int cast.
		return (int)currentEpochTime;
	}

	public void RefreshGiftButtons(string text, bool available){
		DiamondsGiftButton btn = GameObject.FindObjectOfType<DiamondsGiftButton> ();
		if (btn) {
			btn.Refresh (text, available);
		}
	}

	public void IncTimer(float hours){
		// Hours become whole seconds: 6.0 gives 21600, added to the current time.
		timeForGift = GetCurrentTime() + (int)(3600.0f * hours);
		SaveTimeForGift ();
		// Passes false because the gift was just taken; the loop's next tick replaces this text
		// with the countdown.
		RefreshGiftButtons ("GET DIAMONDS", false);
	}

	public static void RefreshAllAvailables(){
		AvailableSomething[] objs = GameObject.FindObjectsOfType<AvailableSomething>();
		foreach (var obj in objs) {
			obj.Refresh ();
		}
	}

	public void ResetTimer(){
		timeForGift = TimerGiftManager.GetCurrentTime () - 1;
		// This writes PlayerPrefs directly instead of through SaveTimeForGift, so no new
		// notification is scheduled.
		PlayerPrefs.SetInt ("TimeToGift", timeForGift);

		NotificationManager.CancelAll ();
	}
}
