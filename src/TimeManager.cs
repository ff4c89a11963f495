/*
 * Keeps a game-side scaled delta time separate from Unity's own time scale, and decides whether a
 * daily gift is due by comparing a server timestamp with one saved on disk. Awake must run first,
 * since the static methods start coroutines on the stored instance, and ResetIsNewGift must finish
 * before SetLastNewGiftTime, which reuses the fetched time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class TimeManager: MonoBehaviour
{
	public static TimeManager instance;
	public static float deltaTime;
	public static float timeScale = 1.0f;

	public static float curLife;
	public static string timeURL;

	public static bool isNewGift;
	private static double lastGetServerTime=0;
	private static DateTime lastGetTime;
	public TimeManager ()
	{
	}

	
	public static void RestoreTimeScale()
	{
		timeScale = 1.0f;
		curLife = 0;
	}

	public static void SetTimeScale(float value)
	{
		timeScale = value;
	}


	public static void SetTimeScale(float value, float duration)
	{
		SetTimeScale (value);
		curLife = duration;
	}
	void Awake()
	{
		instance = this;
		RestoreTimeScale ();
	}


	void Update()
	{
		// Countdown below uses unscaled frame time, so SetTimeScale(0.5f, 2) halves deltaTime for
		// about two real seconds.
		deltaTime=Time.deltaTime*timeScale;

		if(curLife>0)
		{
			curLife-=Time.deltaTime;
			if(curLife<0)
			{
				RestoreTimeScale();
			}
		}
	}

	public static void ResetIsNewGift()
	{
		if(!string.IsNullOrEmpty(timeURL))
		{
			instance.StartCoroutine(instance.GetTime());
		}else
		{
			Debug.LogError("Cant get server time : url is null");
		}
	}

	//重置 今天已经领取礼物
	public static void SetLastNewGiftTime()
	{
		// Estimates the current server time as the fetched value plus local milliseconds elapsed
		// since fetching.
		TimeSpan topAspan=DateTime.Now-lastGetTime;
		double du=topAspan.TotalMilliseconds;
		DataUtils.SaveStringToPath(""+(TimeManager.lastGetServerTime+du),Config.RuntimeData_PersistentPath + "lastServerTime" + ".bytes");
		// Overwrites the estimate with a fresh server value if that request succeeds.
		instance.StartCoroutine(instance.GetServerTime());
		isNewGift=false;
	}

	private IEnumerator GetServerTime()
	{
		WWW www = new WWW(timeURL);
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) 
		{
			string temp;
			temp = www.text.Substring(2);
			DataUtils.SaveStringToPath(temp,Config.RuntimeData_PersistentPath + "lastServerTime" + ".bytes");
		}
	}
	
	
	private IEnumerator GetTime()
	{
		WWW www = new WWW(timeURL);
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) 
		{
			string timeStr;
			// Drops the first two characters of the response before parsing.
			timeStr=www.text.Substring(2);

			//得到服务器 时间戳
			lastGetServerTime=double.Parse(timeStr);

			//得到本地 时间戳
			string clientTime="0";
			if(File.Exists(Config.RuntimeData_PersistentPath + "lastServerTime" + ".bytes"))
			{
				byte[] stringbytes;
				stringbytes = File.ReadAllBytes(Config.RuntimeData_PersistentPath + "lastServerTime" + ".bytes");
				clientTime=DataUtils.GetString(stringbytes);
			}
			double clientTimeD;
			// With no saved file the stored time counts as 0, so any positive server time grants
			// the gift.
			clientTimeD = double.Parse(clientTime);

			//间隔时间大于1 天，则可以领取礼物
			isNewGift=(lastGetServerTime-clientTimeD)>(1000*60*60*24);

			//记下 获取时间
			lastGetTime=DateTime.Now;
			Debug.Log("Server time offset : "+(lastGetServerTime-clientTimeD)+" :: "+isNewGift);
		}else
		{
			// A failed request never grants a gift.
			isNewGift=false;
			Debug.Log("Error : "+www.error);
		}
	}


}
