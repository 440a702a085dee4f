/*
 * Holds the drying length in seconds and measures elapsed time in UTC from the start time
 * StartFishing stores.
 */
using UnityEngine;
using System;

public class TimeManager : MonoBehaviour
{
	// 猫が乾くまでの秒数
	public float dryTime = 1800.0f;

	public float GetDryTime()
	{
		return dryTime;
	}

	// 干し始めてからの経過秒数（ゲームを閉じている間も進む）
	public double GetElapseSecond()
	{
		return (DateTime.UtcNow - DataManager.Instance.GetStartDryTime()).TotalSeconds;
	}
}
