/*
 * Sets Unity's global Time.timeScale under a priority, restoring it after a duration counted in
 * real time, so it still expires when the scale is 0. Update is static and must be called every
 * frame from elsewhere.
 */
using UnityEngine;

public class TimeScaleUtils
{
	public const int DEFAULT_PIORITY = 0;
	public const int MISSIONFINISHED_PIORITY = 99;
	public const int PAUSE_PIORITY = 999;

	public static float curScale;
	public static int curScalePiority = 0;
	static float curLife = 0;
	static float lastRealTime;
	
	public static void SetTimeScale(float scale)
	{
		Time.timeScale = scale;
	}
	
	public static void Update()
	{		
		float curRealTimeSinceStartup = Time.realtimeSinceStartup;
		float delta = curRealTimeSinceStartup - lastRealTime;		
		
		if(curLife>0)
		{						
			curLife -= delta;
						
			if(curLife<=0)//自动恢复
			{										
				RestoreTimeScale();
			}
		}
		
		lastRealTime = Time.realtimeSinceStartup;		
	}
	
	public static void ScaleTime(float s,float duration,int priority)
	{
		// Equal or higher priority wins: while paused at 999, a 99 request is ignored until
		// restore.
		if(priority>=curScalePiority)
		{
			curScale = s;
			SetTimeScale(curScale);

			curScalePiority = priority;
			curLife = duration;
		}
	}
	
	public static void StopScaleTime()
	{
		RestoreTimeScale();
	}
	
	public static void RestoreTimeScale()
	{
		curLife = 0;
		SetTimeScale(1);
		curScalePiority = 0;
	}
}
