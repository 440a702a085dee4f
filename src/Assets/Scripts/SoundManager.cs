/*
 * Plays background music, looping environment audio and one-shot effects through three
 * AudioSources. Each clip array is indexed by the integer value of its enum, so the array order in
 * the inspector must follow the enum order. Awake registers the component with GameManager and
 * keeps it across scenes. Update runs timers only while IsDryStart is true.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public enum BGM_SOUND_TYPE
	{
		BGM_NORMAL,
	}

	public enum ENVIRONMENT_SOUND_TYPE
	{
		FINE,
		RAIN,
		CLOUD,
		FINE_2,
	}

	/// <summary>
	/// Each value is an index into effectClipList; SE_NONE plays nothing.
	/// </summary>
	public enum SE_SOUND_TYPE
	{
		SE_PULLDOWN,
		SE_PULLDOWN_RELEASE,
		SE_GAIN_COIN,
		SE_GAIN_EI,
		SE_DROP_EI,
		SE_FLY_SOUND,
		SE_SHIP_START,
		SE_SEA_WAVE,
		SE_BOAT_PADDLE,
		SE_THUNDER,
		SE_WINDMILL,
		SE_SOZAI_A,
		SE_SOZAI_B,
		SE_SOZAI_C,
		SE_SOZAI_D,
		SE_SOZAI_E,
		SE_SOZAI_F,
		SE_SOZAI_G,
		SE_SOZAI_H,
		SE_FLY_TOUCH,
		SE_RESULT_LIST,
		SE_CROW_CRYING,
		SE_LEVEL_UP,
		SE_MINATO_LEVEL_UP,
		SE_NONE,
		SE_HUKURO,
		SE_KUSUDAMA,
		SE_CAMERA,
		SE_CRY_EYE_1,
	}


	public AudioSource bgmSource;
	public AudioSource environmentSource;
	public AudioSource effectSource;

	public AudioClip[] bgmClipList;
	public AudioClip[] effectClipList;
	public AudioClip[] environmentClipList;

	private float curTime;
	private float shipCallCurTime;
	private float targetTime  = 30;
	private float shipCallTargetTime = 20;

	void Awake ()
	{
		DontDestroyOnLoad (this);
		GameManager.Instance.SetSoundManager (this);
		// The first timer target is picked at random between 20 and 60 seconds and is picked again
		// after each wrap.
		shipCallTargetTime = Random.Range (20f, 60f);
	}

	void Update ()
	{
		if (GameManager.Instance.IsDryStart () == false) {
			return;
		}

		curTime += Time.deltaTime;
	
		// Every 30 seconds the timer resets and reads the current weather.
		if (curTime > targetTime) {
			curTime = 0;

			switch (GameManager.Instance.GetWeatherManager ().GetWeather ()) {

			case WeatherManager.WEATHER.WEATHER_THUNDER:                
				break;
			case WeatherManager.WEATHER.WEATHER_CLOUD:
				break;
			}
		}

		shipCallCurTime += Time.deltaTime;

		if (shipCallCurTime > shipCallTargetTime) {
			shipCallCurTime = 0;
			shipCallTargetTime = Random.Range (20f, 60f);
		}

		// Because of the early return, IsDryStart is already true here, so any playing BGM is
		// stopped on each such frame.
		if (GameManager.Instance.IsDryStart () && bgmSource.isPlaying) {
			bgmSource.Stop ();
		}
	}


	public void PlaySE (SE_SOUND_TYPE _type)
	{
		//現在のサウンドの一覧はSoundManagerのインスペクタパラメータを参照してください
		//Listに入っていると思います。
		if (_type == SE_SOUND_TYPE.SE_NONE) {
			return;
		}

		// The effect's enum value must be a valid index into effectClipList. PlayOneShot lets
		// effects overlap on one source.
		effectSource.PlayOneShot (effectClipList [(int)_type]);
	}

	/// <summary>
	/// The type is not used; the source plays its assigned clip, and only when not already playing,
	/// so repeated calls do not restart it.
	/// </summary>
	public void PlayBGM (BGM_SOUND_TYPE _type)
	{
		if (bgmSource.isPlaying == false) {
			bgmSource.Play ();
		}
	}

	/// <summary>
	/// Replacing the clip and calling Play restarts the environment audio even when the same type
	/// is already playing.
	/// </summary>
	public void PlayEnvironment (ENVIRONMENT_SOUND_TYPE _type)
	{
		environmentSource.clip = environmentClipList [(int)_type];
		environmentSource.Play ();
	}

	public void StopEnvironment ()
	{
		environmentSource.Stop ();
	}

	public void StopBGM ()
	{
		bgmSource.Stop ();
	}

}
