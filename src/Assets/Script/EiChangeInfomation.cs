using UnityEngine;

[System.Serializable]
public class EiChangeInfomation
{
	public GameObject	eiPrefab;
	public float[]		probablityTable;	// percent by level (past the end: the last entry)
	public float[]		weatherRate = { 1.0f, 1.0f, 1.0f, 1.0f };	// multiplier by WeatherManager.WEATHER (fine, cloud, rain, thunder)

	public float GetProbablity(int level, WeatherManager.WEATHER weather)
	{
		if(level >= probablityTable.Length)
		{
			level = probablityTable.Length-1;
		}

		return probablityTable[level] * weatherRate[(int)weather];
	}
}
