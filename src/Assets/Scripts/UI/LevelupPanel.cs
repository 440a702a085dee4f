/*
 * Level-up popup: Awake hides it and registers it with GameManager, PopupPanel fills the label and
 * shows it with a sound, and OnEnable hides panelObject so that Update reveals it after two
 * seconds.
 */
using UnityEngine;

public class LevelupPanel : MonoBehaviour {
	public UILabel _label;
	private float	curTime = 0.0f;
	public GameObject  panelObject= null;
	public string levelFormat;

	private void Awake() {
		gameObject.SetActive( false );
		GameManager.Instance.SetLevelUpPanel( this );
	}

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
		if( panelObject.activeSelf )
		{
			return;
		}
		curTime += Time.deltaTime;
		if( curTime > 2.0f )
		{
			curTime = 0.0f;
			panelObject.SetActive( true );
		}
	}

	public void PopupPanel( int level )
	{
		// Displays level + 1, so passing 4 fills the format with 5.
		_label.text = string.Format( levelFormat , level + 1 );	
		transform.localPosition = new Vector3( 0.0f , 30.0f , -400.0f );
		gameObject.SetActive( true );
		GameManager.Instance.GetSoundManager().PlaySE( SoundManager.SE_SOUND_TYPE.SE_MINATO_LEVEL_UP  );
	}

	public void OnEnable()
	{
		curTime = 0.0f;
		panelObject.SetActive( false );
	}
}
