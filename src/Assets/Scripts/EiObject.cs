/*
 * Drives one hanging object on a hinge joint through its life. Awake caches the joint, bone
 * animation and camera and randomizes spring and timing values. Each frame, Update recomputes
 * dryness from the time manager, runs fades, then takes one path: box collection, turning toward
 * the box, free fall, or normal touch, tilt and emotion handling. A touch starts in OnCollision,
 * which sets bClicked; InputUpdate then stretches the object as the finger pulls down and may call
 * CollectEi. Most exits end in eiManager.ReleaseEi, either directly or once a fade-out reaches
 * zero alpha, so SetManager must run before any of these paths.
 */
using System;
using UnityEngine;

public class EiObject : MonoBehaviour {
	const int MAX_LEVEL = 4;
	/// <summary>
	/// Accumulated seconds from AddMusikuiAttachTime past which the object is swapped through
	/// ChangeMusikuiObject and faded out.
	/// </summary>
	const float MUSIKUI_CHANGE_TIME = 5.0f;

	/// <summary>
	/// Range for fallInBoxTargetTime; CollectEi also scales these bounds into its auto-collect stop
	/// delay, 0.4 to 0.65 seconds.
	/// </summary>
	const float MIN_FALLINBOX_TIME = 0.2f;
	const float MAX_FALLINBOX_TIME = 0.5f;
	const float FALLINBOX_SPEED = 2000f;

	/// <summary>
	/// Range for targetEmotionTime, the seconds of calm swinging EmotionUpdate waits before
	/// restoring textures.
	/// </summary>
	const float MIN_EMOTION_TIME = 0.5f;
	const float MAX_EMOTION_TIME = 1.5f;
	/// <summary>
	/// Range for the hinge spring strength, picked once in Awake.
	/// </summary>
	const float MIN_SPRING_RANGE = 30.0f;	// spring乱雑大きさ
	const float MAX_SPRING_RANGE = 100.0f;
	
	/// <summary>
	/// Degrees per second of angle change above which EmotionUpdate treats the swing as moving;
	/// scaled by Time.deltaTime, so at 60 fps the threshold is about 1.67 degrees per frame.
	/// </summary>
	const float EMOTION_CHANGE_GRADIENT = 100.0f;

	/// <summary>
	/// Cap on the pull deformation; InputUpdate multiplies it by (1 - timeElapseRate), so at half
	/// dryness the cap is 0.375.
	/// </summary>
	const float MAX_PULL_EI_RATE = 0.75f;
	/// <summary>
	/// Units per second that cur_scale_rate steps toward its target.
	/// </summary>
	const float PULL_EI_SPEED = 4f;

	/// <summary>
	/// Multiplier from dropDirection to world units per second in DropAnimation.
	/// </summary>
	const int DROP_SPEED = 500;

	/// <summary>
	/// Alpha change per second, so a full fade takes 0.5 seconds.
	/// </summary>
	const float FADE_SPEED = 2f;

	/// <summary>
	/// Numeric values index the eiPrefabs array in EiPrefabsManager, so their order must match that
	/// array; MAX_COUNT is a count, not a kind.
	/// </summary>
	public enum EI_INDEX : int
	{
		SOZAI_A_HITCOMI = 0,
		SOZAI_A_KAODASI,
		SOZAI_B_HITCOMI,
		SOZAI_B_KAODASI,
		SOZAI_C_HITCOMI,
		SOZAI_C_KAODASI,
		SOZAI_D_HITCOMI,
		SOZAI_D_KAODASI,
		SOZAI_E_HITCOMI,
		SOZAI_E_KAODASI,
		SOZAI_F_HITCOMI,
		SOZAI_F_KAODASI,
		SOZAI_G_HITCOMI,
		SOZAI_G_KAODASI,
		SOZAI_H_HITCOMI,
		SOZAI_H_KAODASI,
		SOZAI_I_HITCOMI,
		SOZAI_I_KAODASI,

        TOBIRANOKAGI_1,
        TOBIRANOKAGI_2,
        TOBIRANOKAGI_3,

        NECOMUSI,
        HENNECOMUSI,
        NECOMUSIINZASUKAI,
        MUSINECOMMUSI,
        NECOMUSIKKU,
        NECOMUSINONAMIDA,
        SURIMUSI,
        NECOHUTOSI,
        TUINNNECOMUSI,
        MINONECO,
        TERENECO,
        NENNECO,
        NECOSITYAKU,
        SUNECO,
        KURINECO,
        TORAMINONECO,
        KIRENECO,
        TYOUTYONYAN,
        NECOKAMKIRI,
        NYAMAWASABI,
        NEKOMIINO,
        BERUMIINO,
        NYATPURU,
        HAGESIOKPUNPUNNECO,

        NYASU,
        NYANT,
        MIITONYAI,
        MAIDOKIN,
        NN,
        NECORESURA,
        TIIUN,
        NECOKABURI,
        HEBINECODANTYO,
        ROBONECON,
        KAKIOKI,
        NYANDAYS,
        MAKIMINONECO,
        SUKASINECO,
        KINONECO,
        NYANGORO,
        NECOHII,
        NECOGAKOHAN,
        PUTIMINONECO,
        MAKINECO,
        NYARIPU,
        NYAISUKURIMU,
        NYANGOSANGYOUDAI,
        IWASIWOKUWARETADORANECO,
        UZUMIINO,
        BIKINYAN,
        NECOHANABI,

        NYASUKATTO,
        NYAKAYOSI,
        NYANNKOROMOTI,
        SAKANIKUWARETADORANECO,


		MAX_COUNT
	}


	/// <summary>
	/// Child carrying the BoneAnimation; AgeingProcess stretches this child's scale.
	/// </summary>
	public GameObject eiObject = null;
	/// <summary>
	/// Passed as both atlases to SwapTexture when a finger touches.
	/// </summary>
	public string myAtlas = "EiAtlas";

	/// <summary>
	/// Given by CollectEi to the coin total and coin statistics.
	/// </summary>
	public int coinPoint = 5;
	/// <summary>
	/// Given by CollectEi to the experience manager.
	/// </summary>
	public int expPoint = 3;

	BoneAnimation myBone;
	EiSpawnManager eiManager;
	
	/// <summary>
	/// Set by OnCollision on finger contact and cleared by InputUpdate once no touch remains.
	/// </summary>
	bool bClicked = false;

	// drag operation
	Vector3 clickPoint = Vector3.zero;
	/// <summary>
	/// Base scales captured in Awake; the deformation code builds each new scale from these rather
	/// than from the current one, so repeated frames don't compound the stretch.
	/// </summary>
	Vector3 original_local_scale = Vector3.zero;
	Vector3 original_child_ei_scale = Vector3.zero;
	/// <summary>
	/// Pull deformation amount: width shrinks by half of it and height grows by all of it, e.g. 0.6
	/// gives x times 0.7 and y times 1.6.
	/// </summary>
	float cur_scale_rate = 1.0f;

	HingeJoint myHingeJoint;
	/// <summary>
	/// Spring strength is set in Awake and its targetPosition each frame from tilt.
	/// </summary>
	JointSpring mySpringValue;

	// emotion system
	Vector3 dropDirection = Vector3.zero;
	/// <summary>
	/// Added to dropDirection each frame, scaled by deltaTime; Drop sets it to 2 and CollectEi to
	/// 3.
	/// </summary>
	float dropAcceleration = 1.0f;

	Camera mainCamera = null;

	// ei changed
	public EiChangeInfomation[] eiChangeInfo = null;
	public string nekoOpenName = null;
	public string nekoCloseName = null;


	// ei spawn
	System.DateTime instanceTime;

	/// <summary>
	/// FadeIn and FadeOut refuse to start while the other is active, and DryTimeCheck pauses while
	/// either is set.
	/// </summary>
	bool bFadeout = false;
	bool bFadein = false;
	/// <summary>
	/// Alpha from 0 to 1, advanced by FadeAnimation.
	/// </summary>
	float curAlpha = 0.0f;

	// effect
	public bool bEiChanged = false;

	/// <summary>
	/// Kind of this object, reported to StatisticsManager on collection.
	/// </summary>
	public EI_INDEX index = 0;
	public string eiName = null;
	public string eiDesc = null;
	/// <summary>
	/// Rare objects keep breath stopped and never take the bad or musikui change.
	/// </summary>
	public bool bRareEi = false;

	// 親のペグオブジェ
	GameObject parentPeg = null;

	// エモーション
	bool bDropAnimation = false;
	/// <summary>
	/// bRestoreEmotion marks a calm frame; curEmotionTime counts consecutive calm seconds toward
	/// targetEmotionTime.
	/// </summary>
	bool bRestoreEmotion = false;
	float curEmotionTime = 0.0f;
	float targetEmotionTime = 2.0f;

	/// <summary>
	/// Previous frame's z angle in degrees, stored in signed form from the first EmotionUpdate on.
	/// </summary>
	float eulerAnglesZ = 0;

	// 乾き関係
	float timeElapseRate = 0.0f;
	/// <summary>
	/// Elapsed seconds at which DryTimeCheck asks the manager for a change, and the divisor for
	/// timeElapseRate (0 to 1).
	/// </summary>
	int myChangeTimeSecond = 0;

	/// <summary>
	/// Breath fps captured in Start; AgeingProcess slows breath in proportion to dryness from this
	/// value.
	/// </summary>
	float originalBreathFps = 0.0f;

	/// <summary>
	/// Makes the pull-down sound play once per object; nothing shown resets it.
	/// </summary>
	bool bPulldownSoundOnShot = false;

	// エフェクト関係
	GameObject testEffect = null;
	/// <summary>
	/// Interval timer for TestEffectUpdate; Start picks the first interval at 4 to 8 seconds, later
	/// ones are 1 to 3 seconds.
	/// </summary>
	float effectCurTime = 0.0f;
	float effectTargetTime = 1.5f;

	// fallInBox

	bool bFallInBox = false;
	/// <summary>
	/// Set on the first frame after the stop delay, latching the scale at that moment into
	/// fallinboxScale.
	/// </summary>
	bool bFallInRouteOk = false;
	float fallInBoxCurtime = 0;
	float fallInBoxTargetTime = 1.0f;
	float fallInBoxStartDistance = 0;			// 初期位置から箱の入口の距離
	/// <summary>
	/// Delay before FallInBoxUpdate starts shrinking and checking distance; CollectEi randomizes it
	/// for auto collection and SetFallInBox zeroes it.
	/// </summary>
	float fallInStopCurTime = 0.0f;
	float fallInStopTargetTime = 0.5f;
	/// <summary>
	/// True while a manual collection follows the finger; lifting the finger clears it and starts
	/// the path tween.
	/// </summary>
	bool bFingerAttach = false;

	Vector3 fallinboxScale = Vector3.one;

	/// <summary>
	/// Set by VirtualFallInBox; while true, Update only runs LookAtFallInBox.
	/// </summary>
	bool bLookAtFallinBox = false;
	float fallinBoxRotateSpeed = 5;		// 回転速度


	// バッドイベント系
	bool bBadEi = false;

	/// <summary>
	/// Elapsed seconds past which DryTimeCheck turns a non-rare object bad; set by
	/// DeterminChangeTime or copied from a predecessor.
	/// </summary>
	float changeBadEiTime = 0.0f;

	/// <summary>
	/// Sum of AddMusikuiAttachTime calls; nothing shown resets it.
	/// </summary>
	float musikuiAttachTime = 0.0f;

	/// <summary>
	/// Kept at the smallest distance ratio seen so far, clamped to 0.45 to 1, so the object doesn't
	/// grow back if it moves away.
	/// </summary>
	float curDistanceElapseRate = 1.0f; // 箱の入口までの距離に応じて大きさを再調整する

	/// <summary>
	/// Played when a light pull, cur_scale_rate at most 0.5, is released on an unchanged object.
	/// </summary>
	public SoundManager.SE_SOUND_TYPE cryingType = SoundManager.SE_SOUND_TYPE.SE_CRY_EYE_1;

	// game用インデックス
	int inGameIndex = 0;

	Vector3 oldPosition = Vector3.zero;

	/// <summary>
	/// Spawns a copy of the given prefab at this object's position.
	/// </summary>
	public void TestEffect(GameObject testeffect)
	{
		Instantiate(testeffect, transform.position, Quaternion.identity);
	}

	// Use this for initialization
	void Awake()
	{
		myHingeJoint = GetComponent<HingeJoint>();
		myBone = eiObject.GetComponent<BoneAnimation>();
		mainCamera = GameManager.Instance.GetMainCamera();

		// All later setup needs the joint and bone; without them Awake logs and leaves scales and
		// timings unset.
		if( myHingeJoint == null || myBone == null )
		{
			Debug.LogError("EiObject Setting Error.");
			return;
		}

		// 疑似振り子モデルの設定
		mySpringValue.spring = UnityEngine.Random.Range(MIN_SPRING_RANGE, MAX_SPRING_RANGE );

		// Captured before any deformation so later frames can rebuild from them.
		original_local_scale = transform.localScale;
		original_child_ei_scale = eiObject.transform.localScale;
		
		// Finger contact arrives in OnCollision through the bone animation's collider trigger
		// delegate.
		myBone.RegisterColliderTriggerDelegate( OnCollision );


		// Carried over to successors by InheritEi.
		instanceTime = System.DateTime.UtcNow;

		eulerAnglesZ = transform.localEulerAngles.z;

		targetEmotionTime = UnityEngine.Random.Range(MIN_EMOTION_TIME, MAX_EMOTION_TIME);

		fallInBoxTargetTime = UnityEngine.Random.Range(MIN_FALLINBOX_TIME, MAX_FALLINBOX_TIME);
	}

	public int GetIngameIndex()
	{
		return inGameIndex;
	}

	public void SetIngameIndex(int index)
	{
		inGameIndex = index;
	}

	public float GetChangeBadTime()
	{
		return changeBadEiTime;
	}
	
	public int GetChangeTimeSecond()
	{
		return myChangeTimeSecond;		
	}



	// おやじ関係---------------------------------------------

	// チェンジ猫オブジェの親子関係を設定
	public void InheritEi(EiObject parentEi, bool bBad)
	{
		// 継続系の設定
		instanceTime = parentEi.GetInstanceTime();
		bEiChanged = true;


		// A changed object has its breath frozen and dryness pinned at 1.
		myBone["breath"].fps = 0.0f;
		timeElapseRate = 1.0f;
		bBadEi = bBad;

		// ペグ関係设定
		parentPeg = parentEi.GetParentPeg();


		inGameIndex = parentEi.GetIngameIndex();
		

		// 猫自体の設定
		myChangeTimeSecond = parentEi.GetChangeTimeSecond();
		changeBadEiTime = parentEi.GetChangeBadTime();

		// The successor hangs from the same peg, so parentEi must already be connected.
		myHingeJoint.connectedBody = parentPeg.GetComponent<Rigidbody>();

		// インおや設定
		transform.parent = parentEi.transform.parent;
		// Copies the predecessor's local transform under the same parent so the swap appears in
		// place.
		transform.localScale = parentEi.transform.localScale;
		transform.localPosition = parentEi.transform.localPosition;
		transform.localRotation = parentEi.transform.localRotation;
	}

	// Use this for initialization
	void Start()
	{
		// あくび再生中なら終了させる
		originalBreathFps = myBone["breath"].fps;
		// Fps is saved before stopping; Update crossfades back into breath whenever rebound isn't
		// playing.
		myBone.Stop("breath");

		effectTargetTime = UnityEngine.Random.Range(4.0f, 8.0f);

		// レア猫のブレスは止める
		if( bRareEi )
		{
			myBone["breath"].fps = 0.0f;
			timeElapseRate = 1.0f;
		}
	}

	public DateTime GetInstanceTime()
	{
		return instanceTime;
	}

	public void ConnectPeg( GameObject _peg )
	{
		parentPeg = _peg;
		// Drop later uses parentPeg's position for its initial direction.
		myHingeJoint.connectedBody = _peg.GetComponent<Rigidbody>();
	}

	public void SetContinueData( int _changeTime, float _badEiTime, bool bChanged )
	{
		// Restores saved timing in place of DeterminChangeTime.
		myChangeTimeSecond = _changeTime;
		changeBadEiTime = _badEiTime;
		bEiChanged = bChanged;

		// チェンジ猫のブレスは止める
		if( bEiChanged )
		{
			myBone["breath"].fps = 0.0f;
			timeElapseRate = 1.0f;
		}
	}

	public void AddMusikuiAttachTime( float _time )
	{
		// Ignored for bad, collecting, fading or rare objects, so the swap happens once.
		if( bBadEi || bFallInBox || bFadeout || bRareEi )
			return;

		musikuiAttachTime += _time;

		// Strictly over 5 seconds: with 0.5-second calls the eleventh, reaching 5.5, triggers.
		if(musikuiAttachTime > MUSIKUI_CHANGE_TIME)
		{
			eiManager.ChangeMusikuiObject( gameObject );
			FadeOut();
			bBadEi = true;
			Debug.Log("musikui");
		}
	}

	public void SetBadEi()
	{
		bBadEi = true;
	}

	public void SetManager(EiSpawnManager _manager)
	{
		eiManager = _manager;
	}


	public void DeterminChangeTime()
	{
		// Truncated to whole seconds in the upper half of dry time, e.g. dry time 600 gives 300 to
		// 600.
		float spawnWaitTime = GameManager.Instance.GetTimeManager().GetDryTime();
		myChangeTimeSecond = (int)UnityEngine.Random.Range( spawnWaitTime * 0.5f , spawnWaitTime);

		// Bad-change seconds depend on weather: rain or thunder 30 minutes to 24 hours, cloud 1 to
		// 32 hours, otherwise 2 to 48 hours; the int overload excludes the maximum.
		if(GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_RAIN ||
		   GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_THUNDER)
		{
			changeBadEiTime = UnityEngine.Random.Range( 30 * 60, 24 * 60 * 60 );
		}
		else if(GameManager.Instance.GetWeatherManager().GetWeather() == WeatherManager.WEATHER.WEATHER_CLOUD)
		{
			changeBadEiTime = UnityEngine.Random.Range( 60 * 60, 32 * 60 * 60 );
		}
		else
		{
			changeBadEiTime = UnityEngine.Random.Range( 120 * 60, 48 * 60 * 60 );
		}

	}

	public bool IsChangedEi()
	{
		return bEiChanged;
	}



	public bool IsFallInBox()
	{
		return bFallInBox;
	}

	// Update is called once per frame
	void Update()
	{
		// Runs before any mode check, so dryness and timed changes advance during collection or
		// fades unless DryTimeCheck's own guard stops them.
		DryTimeCheck();

		FadeAnimation();

		// Collection and box-look modes skip all input, tilt and emotion handling.
		if( bFallInBox )
		{
			FallInBoxUpdate();
		}
		else if(bLookAtFallinBox)
		{
			LookAtFallInBox();
		}

		if(bFallInBox || bLookAtFallinBox)
			return;

		// A falling object only moves; breath playback is skipped too.
		if( bDropAnimation )
		{
			DropAnimation();
			return;
		}
		else
		{
			// 感情更新
			InputUpdate();
			GradientUpdate();
			EmotionUpdate();
		}

		if( !myBone.IsPlaying("rebound") )
		{
			// 再生
			if(!bRareEi)
				myBone.CrossFade("breath");
		}
	}

	protected void TestEffectUpdate()
	{
		effectCurTime += Time.deltaTime;

		// エフェクトを定期的に生成する
		if( effectCurTime > effectTargetTime )
		{
			effectCurTime = 0.0f;
			effectTargetTime = UnityEngine.Random.Range( 1.0f, 3.0f );
			float randomValue_x = UnityEngine.Random.Range( -100.0f, 100.0f );
			// Offset is within 100 units sideways and 0 to 200 units down, with z moved 10 lower.
			float randomValue_y = UnityEngine.Random.Range( -100.0f, 100.0f ) - 100.0f;
			
			Vector3 generatePoint = transform.position; 
			generatePoint.x += randomValue_x;
			generatePoint.y += randomValue_y;
			generatePoint.z -= 10.0f;
			
			testEffect.transform.position = generatePoint;
			testEffect.GetComponent<BoneAnimation>().Play("flash");


			// Cases 0 and 3 are both white, so white comes up twice as often as each other color.
			int colorIndex = UnityEngine.Random.Range(0, 5);
			
			switch( colorIndex )
			{
			case 0:
				testEffect.GetComponent<BoneAnimation>().SetMeshColor( Color.white );
				break;
			case 1:
				testEffect.GetComponent<BoneAnimation>().SetMeshColor( Color.green );
				break;
			case 2:
				testEffect.GetComponent<BoneAnimation>().SetMeshColor( Color.red );
				break;
			case 3:
				testEffect.GetComponent<BoneAnimation>().SetMeshColor( Color.white );
				break;
			case 4:
				testEffect.GetComponent<BoneAnimation>().SetMeshColor( Color.yellow );
				break;
			}			
		}
	}

    public bool IsFadeOut()
    {
        return bFadeout;
    }

	protected void AgeingProcess()
	{
		if( bEiChanged || bRareEi)
		{
			return;
		}


		// Breath slows linearly with dryness: at 0.5 it plays at half speed, at 1 it stops.
		myBone["breath"].fps = originalBreathFps * (1.0f - timeElapseRate);

		// At full dryness the child is up to this offset taller and narrower than its base scale.
		float ageingStretch = 0.100000024f * timeElapseRate;
		float ageingShrink = 0.100000024f * timeElapseRate;

		// During a fade-out FadeAnimation sets the ageing bone color instead.
		if(!bFadeout)
		{
			Color addColor = Color.white;
			addColor.a = timeElapseRate;
			myBone.SetBoneColor("ageing", addColor, 1.0f);
		}
		eiObject.transform.localScale = new Vector3(original_child_ei_scale.x - ageingShrink, original_child_ei_scale.y + ageingStretch, original_child_ei_scale.z);
	}

	protected void EmotionUpdate()
	{
		if(bClicked)
			return;

		// No emotion handling while touched or once more than half dry.
		if(timeElapseRate > 0.5f)
			return;

		float newAngle = transform.localEulerAngles.z;

		// Euler z runs 0 to 360; shifting values above 180 gives a signed angle, e.g. 350 becomes
		// -10.
		if(newAngle > 180.0f)
		{
			newAngle -= 360.0f;
		}
		
		// Change in absolute angle since the previous frame, e.g. 12 then 10 gives 2, which at 60
		// fps exceeds about 1.67 and resets the calm timer.
		eulerAnglesZ = Mathf.Abs(eulerAnglesZ) - Mathf.Abs(newAngle);
		
		if( Mathf.Abs(eulerAnglesZ) > EMOTION_CHANGE_GRADIENT * Time.deltaTime )
		{
			bRestoreEmotion = false;
			curEmotionTime = 0.0f;
		}
		else
		{
			bRestoreEmotion = true;
		}

		eulerAnglesZ = newAngle;

		if( bRestoreEmotion )
		{
			curEmotionTime += Time.deltaTime;
			
			// After enough calm seconds the default textures return, undoing the mouth swap from
			// OnCollision, and a new wait is drawn.
			if( curEmotionTime > targetEmotionTime )
			{
				targetEmotionTime = UnityEngine.Random.Range( MIN_EMOTION_TIME, MAX_EMOTION_TIME );
				bRestoreEmotion = false;
				curEmotionTime = 0.0f;
				myBone.RestoreTextures();
			}
		}
	}

	protected void FadeAnimation()
	{
		// フェードイン処理
		if( bFadein )
		{
			Color newColor = Color.white;
			
			// Overshoot is clamped and the flag cleared, ending the fade-in.
			curAlpha += Time.deltaTime * FADE_SPEED;
			
			if( curAlpha > 1.0f )
			{
				curAlpha = 1.0f;
				bFadein = false;
			}
			
			newColor.a = curAlpha;
			myBone.SetMeshColor( newColor );
		}
		
		// フェードアウト処理 
		if( bFadeout )
		{
			Color newColor = Color.white;
			
			curAlpha -= Time.deltaTime * FADE_SPEED;
			
			// bFadeout clears on the same frame, so the release happens once.
			if( curAlpha < 0.0f )
			{
				curAlpha = 0.0f;
				bFadeout = false;
				
				if(eiManager != null)
				{
					eiManager.ReleaseEi(gameObject);
				}
			}
			
			newColor.a = curAlpha;
			myBone.SetMeshColor( newColor );
			// The ageing overlay fades along with the mesh.
			myBone.SetBoneColor("ageing", newColor, 1.0f);
		}
	}
	

	protected void FallInBoxUpdate()
	{
		if( bFallInBox == false )
			return;

		// Manual collection: the object follows the first touch 350 units above it, upright;
		// lifting the finger hands it to the path tween.
		if(bFingerAttach)
		{
			if(Input.touchCount > 0)
			{
				Vector3 mousePoint = Input.GetTouch(0).position;
				Vector3 newPoint =  mainCamera.ScreenToWorldPoint(mousePoint);
				// Flattened onto z 0.
				newPoint.z = 0;
				newPoint.y += 350;
				transform.position = newPoint;
				transform.localRotation = Quaternion.identity;
			}
			else
			{
				SetFallInBox();
				bFingerAttach = false;
			}
			
			return;
		}

		// Keeps turning toward the box and pulsing the stretch while the tween moves it.
		LookAtFallInBox();

		fallInStopCurTime += Time.deltaTime;

		// Scaling and the arrival check wait for the stop delay.
		if( fallInStopCurTime > fallInStopTargetTime )
		{
			Vector3 targetPos = eiManager.eiBoxPoint.transform.position;
			// z aligned so the arrival distance is measured in the x-y plane.
			targetPos.z = transform.position.z;
			
			float distance = ( targetPos - transform.position ).magnitude;
			float entranceDistance = ( eiManager.eiBoxEntrancePoint.transform.position - transform.position ).magnitude;

			if(!bFallInRouteOk)
			{
				bFallInRouteOk = true;
				fallinboxScale = transform.localScale;
			}

			fallInBoxTargetTime = UnityEngine.Random.Range( MIN_FALLINBOX_TIME, MAX_FALLINBOX_TIME );
			
			// 差分を方向ベクトルにする
			Vector3 direction = eiManager.eiBoxPoint.transform.position - transform.position;
			
			// Ratio of current to starting entrance distance, e.g. starting 1000 away and now 300
			// gives 0.3, raised to the 0.45 floor.
			if( entranceDistance > 0 )
			{
				float tempRate = entranceDistance / fallInBoxStartDistance;
				
				if( curDistanceElapseRate > tempRate )
				{
					curDistanceElapseRate = tempRate;
				}
				
				if( curDistanceElapseRate > 1.0f )
					curDistanceElapseRate = 1.0f;
				
				if( curDistanceElapseRate < 0.45f )
					curDistanceElapseRate = 0.45f;

				// Reapplies the pull deformation to the latched scale, then shrinks it by the
				// distance ratio.
				Vector3 newScale = original_local_scale;
				newScale.x = fallinboxScale.x - fallinboxScale.x * ( cur_scale_rate * 0.5f );
				newScale.y = fallinboxScale.y * ( 1 + cur_scale_rate );
				transform.localScale = newScale * curDistanceElapseRate;
			}


			// 入れるか
			if( distance < 200.0f )
			{
				// Within 200 units of the box point the object is released at once with the gain
				// sound, without a fade.
				GameManager.Instance.GetSoundManager().PlaySE( SoundManager.SE_SOUND_TYPE.SE_GAIN_EI );
				eiManager.ReleaseEi(gameObject);
			}
		}

		oldPosition = transform.position;
	}

	protected void LookAtFallInBox()
	{
		// つまむ猫のリアクション
		if(cur_scale_rate < MAX_PULL_EI_RATE)
		{
			// cur_scale_rate climbs to MAX_PULL_EI_RATE, then steps back and forth, hovering
			// around 0.75.
			cur_scale_rate += Time.deltaTime * PULL_EI_SPEED;
		}
		else
		{
			cur_scale_rate -= Time.deltaTime * PULL_EI_SPEED;
		}

		Vector3 newScale = original_local_scale;
		newScale.x = original_local_scale.x - original_local_scale.x * ( cur_scale_rate * 0.5f );
		newScale.y = original_local_scale.y * ( 1 + cur_scale_rate );
		transform.localScale = newScale;


		// Keeping only the z and w parts turns the object about z toward the box.
		Quaternion rotationValue = Quaternion.LookRotation( eiManager.eiBoxPoint.transform.position - transform.position, Vector3.forward );
		rotationValue.x = 0;
		rotationValue.y = 0;
		transform.rotation = Quaternion.Slerp( transform.rotation, rotationValue, Time.deltaTime * fallinBoxRotateSpeed );
	}

	public void VirtualFallInBox(bool bEnable)
	{
		// ドロップ中なら取れない
		if(bDropAnimation)
		{
			// A falling object can't be grabbed, so the look mode stays off.
			bLookAtFallinBox = false;
			return;
		}
		
		bLookAtFallinBox = bEnable;

		fallinBoxRotateSpeed = 10;// リバウンド前に回転しすぎないように

		// Kinematic while held so the physics engine doesn't move it.
		gameObject.GetComponent<Rigidbody>().isKinematic = bEnable;

		// Emotion restore is flagged unless enabling on an object less than half dry.
		if( bEnable && timeElapseRate < 0.5f )
		{
		}
		else
		{
			bRestoreEmotion = true;
		}
	}

	public void Drop()
	{
		if(bFadeout)
		{
			// Only logged; the drop still proceeds.
			Debug.LogError("error fadeout object Drop.");
		}

		bDropAnimation = true;
		bLookAtFallinBox = false;

		// Pull deformation undone and hinge removed so the object falls free.
		transform.localScale = original_local_scale;
		GameObject.Destroy( myHingeJoint );

		// Initial direction points from the peg out through the object; parentPeg must be set.
		dropDirection = transform.position - parentPeg.transform.position;
		dropDirection.Normalize();
		dropAcceleration = 2.0f;

		GameManager.Instance.GetSoundManager().PlaySE( SoundManager.SE_SOUND_TYPE.SE_DROP_EI );
	}

	public GameObject GetParentPegObject()
	{
		return parentPeg;
	}

	protected void DropAnimation()
	{
		
		Vector3 eiDropDirection = Vector3.down;
		
		// Tilt x of 1 gives -90 degrees, about -1.57 radians, clamped to -1 radian.
		float rotation = -Input.acceleration.x * 90.0f;
		float rotationAngle = Mathf.Deg2Rad * rotation;

		if(rotationAngle > 1.0f)
		{
			rotationAngle = 1.0f;
		}
		else if(rotationAngle < -1.0f)
		{
			rotationAngle = -1.0f;
		}
		
		float dropX = eiDropDirection.x;
		// Rotates straight down within the x-y plane, e.g. 1 radian gives about (-0.84, -0.54).
		eiDropDirection.x = Mathf.Cos( rotationAngle ) * dropX + Mathf.Sin( rotationAngle) * eiDropDirection.y;
		eiDropDirection.y = -Mathf.Sin( rotationAngle ) * dropX + Mathf.Cos( rotationAngle ) * eiDropDirection.y;
		eiDropDirection.z = 0;
		eiDropDirection.Normalize();
		
		
		// The acceleration accumulates into dropDirection, which then moves the object at 500
		// units per second per unit length.
		dropDirection += eiDropDirection * dropAcceleration * Time.deltaTime;
		
		transform.position += dropDirection * Time.deltaTime * DROP_SPEED;
		
		// Released once below 20 percent of screen height from the bottom.
		if(mainCamera.WorldToScreenPoint(transform.position).y < Screen.height * 0.2f)
		{
			eiManager.ReleaseEi( gameObject );
		}
	}

	protected void DryTimeCheck()
	{
		// フェードとかがいらんことをした場合に自動修正
		if( !bFadein && !bFadeout && !bDropAnimation && !bFallInBox && !bBadEi)
		{
			// Dryness ratio, e.g. 300 seconds elapsed with a 600-second change time gives 0.5;
			// clamped at 1.
			timeElapseRate = (float)GameManager.Instance.GetTimeManager().GetElapseSecond() / myChangeTimeSecond;
			if( timeElapseRate > 1.0f )
				timeElapseRate = 1.0f;
			
			// 乾燥度が一定値を上回ったらチェンジする
			if( !bRareEi && GameManager.Instance.GetTimeManager().GetElapseSecond() > changeBadEiTime )
			{
				Debug.Log( changeBadEiTime );
				Debug.Log( GameManager.Instance.GetTimeManager().GetElapseSecond() );

				if(eiManager != null)
				{
					eiManager.ChangeBadEiObject( gameObject );
				}

				FadeOut();
			}
			else if( GameManager.Instance.GetTimeManager().GetElapseSecond() > myChangeTimeSecond )
			{ 
				// Change needs change info, an unchanged object and the manager's acceptance;
				// FadeOut follows only on success, and the check repeats each frame until then.
				if( eiChangeInfo.Length != 0 && !bEiChanged && eiManager.ChangeEiObject( gameObject ) ) 
				{
					FadeOut();
				}
			}
		}
	}

	protected void OnApplicationFocus( bool focusStatus )
	{
		if( focusStatus ) 
		{
			CheckKokusari();
		}
	}

	protected void CheckKokusari()
	{


	}
	
	public void CollectEi(bool bAutoCollect, Vector3 inputPoint)
	{
		// bFallInBox is never cleared in this class, so collection runs at most once per object.
		if(bFadeout || bFallInBox)
			return;
		
		bFallInBox = true;
		bFallInRouteOk = false;
		fallInStopCurTime = 0.0f;

		if(bAutoCollect)
		{
			// Auto collection waits the stop delay, then iTween moves along entrance then box
			// point, taking 0.5 to 1 second longer than the delay.
			fallInStopTargetTime = UnityEngine.Random.Range( MIN_FALLINBOX_TIME * 2.0f, MAX_FALLINBOX_TIME * 1.3f );

			Vector3[] arrayPosition = new Vector3[2];
			arrayPosition[0] = eiManager.eiBoxEntrancePoint.transform.position;
			arrayPosition[1] = eiManager.eiBoxPoint.transform.position;
			arrayPosition[0].z = 0;
			arrayPosition[1].z = 0;

			fallinBoxRotateSpeed = 10.0f;
			iTween.MoveTo(gameObject, iTween.Hash("path", arrayPosition, "easeType", "easeOutQuint", "loopType", "none", "delay", fallInStopTargetTime, "time", UnityEngine.Random.Range(fallInStopTargetTime+0.5f,fallInStopTargetTime+1.0f)));

		}
		else
		{
			// Manual collection resets the deformation and lets the finger carry the object.
			transform.localScale = original_local_scale;
		
			bFingerAttach = true;
			cur_scale_rate = 0;
		}

		fallInBoxCurtime = 0;
		gameObject.GetComponent<Rigidbody>().isKinematic = true;

		// Measured before any movement; FallInBoxUpdate divides by it.
		fallInBoxStartDistance = ( eiManager.eiBoxEntrancePoint.transform.position - transform.position ).magnitude;

		// 猫を回収
		dropDirection = Vector3.zero;
		dropAcceleration = 3.0f;
		GameObject.Destroy( myHingeJoint );

		// コインをゲット
		DataManager.Instance.AddCoin( coinPoint );
		GameManager.Instance.GetExpManager().AddExp( expPoint );
		StatisticsManager.Instance.AddTotalCoinCount(coinPoint);
		StatisticsManager.Instance.AddEiCount(index);

		// 統計
		StatisticsManager.Instance.CheckMaxCoinGatherCount();

		// 猫データー送信
		DataManager.Instance.NotifyCollectEi(this);

		if(!bAutoCollect)
		{
			// The coin sound plays only for manual collection.
			GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_GAIN_COIN);
		}
	}


	protected void SetFallInBox()
	{
		// Zero stop delay makes FallInBoxUpdate's shrinking and arrival check start immediately.
		fallInStopCurTime = 0.0f;
		fallInStopTargetTime = 0.0f;
		Vector3[] arrayPosition = new Vector3[2];
		arrayPosition[0] = eiManager.eiBoxEntrancePoint.transform.position;
		arrayPosition[1] = eiManager.eiBoxPoint.transform.position;
		arrayPosition[0].z = 0;
		arrayPosition[1].z = 0;

		fallinBoxRotateSpeed = 6.5f;
		iTween.MoveTo(gameObject, iTween.Hash("path", arrayPosition, "easeType", "easeInOutQuad", "loopType", "none", "delay", fallInStopTargetTime, "time", UnityEngine.Random.Range(0.5f,1.0f)));

	}

	public void FadeOut()
	{
		// Ignored during a fade-in; calling again mid-fade-out resets alpha to 1.
		if(bFadein)
			return;
		
		bFadeout = true;
		curAlpha = 1.0f;
	}

	public void FadeIn()
	{
		// Ignored during a fade-out; calling again mid-fade-in resets alpha to 0.
		if(bFadeout)
			return;
		
		bFadein = true;
		curAlpha = 0.0f;
	}

	public GameObject GetParentPeg()
	{
		return parentPeg;
	}

	protected void GradientUpdate()
	{
		// Device tilt x of plus or minus 1 maps to a spring target of plus or minus 60 degrees.
		float rate = Input.acceleration.x * 60f;
		
		// 移動値を更新
		mySpringValue.targetPosition = rate;
		
		// ばね係数を更新
		myHingeJoint.anchor = Vector3.zero;
		// JointSpring is a struct, so the modified copy must be assigned back to the joint.
		myHingeJoint.spring = mySpringValue;
	}
	
	protected void InputUpdate()
	{
		// Without an active touch the deformation is cleared every frame.
		if( bClicked == false )
		{
			transform.localScale = original_local_scale;
			cur_scale_rate = 0.0f;
			return;
		}

		// An open popup freezes the pull.
		if(GameManager.Instance.GetUiPanelManager().IsPopupPanel())
			return;
	
		// タッチされていないのなら戻る
		if( Input.touchCount == 0 )
		{
			if(bClicked)
			{
				bClicked = false;

				// 回収するモードなら回収する
				if( cur_scale_rate > 0.5f )
				{
					GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_PULLDOWN_RELEASE);
				}
				else
				{
					if(!bEiChanged)
					{
						GameManager.Instance.GetSoundManager().PlaySE(cryingType);
					}
				}
			}

			transform.localScale = original_local_scale;
			
			cur_scale_rate = 0.0f;

			return;
		}
		
		Vector3 mousePoint = Input.GetTouch(0).position;

		if(bFadein || bFadeout)
			return;


		// Positive when the finger moved down from the touch start, since screen y grows upward.
		float distance = clickPoint.y - mousePoint.y;
		
		// Pull rate is downward distance over a tenth of screen height, e.g. 96 px on a 1920 px
		// screen gives 0.5; rare, unchanged objects can't be pulled.
		if( distance > 0 && !IsOriginalRareEi() )
		{
			// つまむ猫のリアクション
			float rate = distance / (Screen.height * 0.1f);

			if(!bPulldownSoundOnShot && rate >= 0.2f)
			{
				bPulldownSoundOnShot = true;
				GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_PULLDOWN);
			}

			// 猫チェンジ
			if(bEiChanged)
			{
				// Changed objects cap the target at 0.6, so cur_scale_rate only passes 0.6 by
				// stepping over it, which starts collection.
				if(rate > 0.6f)
					rate = 0.6f;

				// 回収処理
				if( cur_scale_rate > 0.6f )
				{
					CollectEi(false, GameManager.Instance.GetMainCamera().ScreenToWorldPoint(mousePoint));
				}
			}
			else if(rate > MAX_PULL_EI_RATE * (1.0f - timeElapseRate))
			{
				// Unchanged objects cap at 0.75 times remaining freshness and are never collected
				// from this method.
				rate = MAX_PULL_EI_RATE * (1.0f - timeElapseRate);
			}
				
			// つまむ猫のリアクション
			if(rate > cur_scale_rate)
			{
				cur_scale_rate += Time.deltaTime * PULL_EI_SPEED;
			}
			else
			{
				cur_scale_rate -= Time.deltaTime * PULL_EI_SPEED;
			}

			// The downward step can go below zero, so it is floored here.
			if(cur_scale_rate < 0)
			{
				cur_scale_rate = 0;
			}

			Vector3 newScale = original_local_scale;
			newScale.x = original_local_scale.x - original_local_scale.x * ( cur_scale_rate * 0.5f );
			newScale.y = original_local_scale.y * ( 1 + cur_scale_rate );
			transform.localScale = newScale;
		}

		if( mainCamera == null )
			return;
		
		Debug.DrawLine( mainCamera.ScreenToWorldPoint( mousePoint ), transform.position);

		// タッチしたところから猫に方向ベクトルを伸ばす
		mousePoint.z = 0;

		// Turns the object about z to point toward the touch.
		Quaternion newValue = Quaternion.LookRotation( mainCamera.ScreenToWorldPoint(mousePoint) - transform.position, Vector3.forward );
		newValue.x = 0;
		newValue.y = 0;
		transform.rotation = newValue;
	}

	private bool IsOriginalRareEi()
	{
		if(bRareEi && !bEiChanged)
		{
			return true;
		}

		return false;
	}

	void OnCollision( ColliderTriggerEvent triggerEvent )
	{
		// プレイヤータグじゃなかったら反応しない
		if( triggerEvent.otherCollider.tag != "Player" )
			return;

		// Any Player collider must carry a FingerBox; a finger already dragging an object is
		// ignored.
		if(triggerEvent.otherCollider.gameObject.GetComponent<FingerBox>().IsDrageMode())
			return;

		if(GameManager.Instance.GetUiPanelManager().IsPopupPanel())
			return;

		// Touch start recorded only on first contact so pull distance is measured from where it
		// began.
		if(!bClicked)
		{
			if(Input.touchCount > 0)
			{
				clickPoint = Input.GetTouch(0).position;
			}
		}
		bClicked = true;
		
		if( !bEiChanged )
		{
			// finger in, mouth open
			if( nekoCloseName != string.Empty && nekoOpenName != string.Empty )
			{
				// Mouth texture swaps from the close name to the open name; EmotionUpdate restores
				// it after calm.
				myBone.SwapTexture( myAtlas, nekoCloseName, myAtlas, nekoOpenName );
			}
		}

		// Marks the finger as dragging, which blocks later OnCollision calls from it.
		triggerEvent.otherCollider.gameObject.GetComponent<FingerBox>().DragEiMode();
	}
}
