/*
 * Shows the player's grade from mission points, using a table whose thresholds are requirePoint
 * times 10, along with the points needed for the next grade and a date from DataManager. On
 * enable, a stored click level higher than the points earn is lowered first, and then the grade is
 * evaluated. When the grade rises above the stored level, a sound plays, the date is saved and the
 * new level is stored. IsNewObject runs the same scan without saving, to tell whether a level-up
 * is pending, and a click toggles the point bar.
 */
using UnityEngine;

public class OrenoMinatoPanel : MonoBehaviour
{
    private int currentGrade = -1;
    private int targetGrade = -1;
	
	public OrenoMinatoGradeInfomation[] minatoGradeTable;
	public UILabel nextRequirePointLabel;
	public UILabel gradeTextLabel;
	public UILabel gradeYearLabel;
	public UILabel gradeMonthLabel;
	public UILabel gradeDayLabel;
	public string gradeStartText;
	public GameObject pointBar;
	
	private bool bNextLevelShow = false;
	private float curTime = 0.0f;
	
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		Debug.Log("orenominato enable");
		int point = MissionManager.Instance.GetMissionPoint();
		
	 	// Read into a local value, so that a stored level above what the current points earn is
	 	// clamped down before CheckMinatoGrade compares against it.
	 	int currentGrade = DataManager.Instance.GetMinatoClickLevel();
		if(currentGrade > CheckMinatoGradeForFirst (point))
		{
			currentGrade = CheckMinatoGradeForFirst (point);
			DataManager.Instance.SetMinatoClickLevel(currentGrade);
			Debug.Log("bug fix");
		}
	 	CheckMinatoGrade(point);		
	}
	
	void OnDisable()
	{
	}
	
	private int CheckMinatoGrade(int _point)
	{
		targetGrade = -1;
		// Scans from the highest grade down, so the first threshold met is the best grade reached.
		// Example: requirePoints {5,20,50} give thresholds 50, 200 and 500, so 230 points match
		// index 1 and the label shows 500-230 = 270.
		for( int i = minatoGradeTable.Length -1; i >= 0; i-- )
		{
			if( minatoGradeTable[i].requirePoint * 10 <= _point )
			{
				targetGrade = i;
				Debug.Log(targetGrade);
				if( i == minatoGradeTable.Length -1)
				{
					nextRequirePointLabel.text = "MAX";
				}
				else
				{
					nextRequirePointLabel.text = string.Format("{0}", minatoGradeTable[i+1].requirePoint * 10 - _point);
					Debug.Log(minatoGradeTable[i+1].requirePoint * 10);
				}
				gradeTextLabel.text = minatoGradeTable[i].text;
				break;
			}
		}
		
		// Below the first threshold, targetGrade stays -1, gradeTextLabel keeps its old text and
		// the label shows the points still needed for grade 0.
		if( targetGrade == -1 )
		{
			nextRequirePointLabel.text = string.Format("{0}", minatoGradeTable[0].requirePoint * 10 - _point);
		}
		
		gradeYearLabel.text =DataManager.Instance.GetLatestKadaiTime().Year.ToString();
		gradeMonthLabel.text = DataManager.Instance.GetLatestKadaiTime().Month.ToString();
		gradeDayLabel.text = DataManager.Instance.GetLatestKadaiTime().Day.ToString();
		// Only a rise above the stored level plays the sound and saves a new date, and the labels
		// are rewritten afterwards to show that date.
		if( targetGrade > DataManager.Instance.GetMinatoClickLevel() )
		{
			GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_MINATO_LEVEL_UP);
			
			DataManager.Instance.SaveLatestKadaiTime();
			DataManager.Instance.SetMinatoClickLevel(targetGrade);

			gradeYearLabel.text =DataManager.Instance.GetLatestKadaiTime().Year.ToString();
			gradeMonthLabel.text = DataManager.Instance.GetLatestKadaiTime().Month.ToString();
			gradeDayLabel.text = DataManager.Instance.GetLatestKadaiTime().Day.ToString();
		}
		
		return targetGrade;
	}
	
	/// <summary>
	/// Same scan as CheckMinatoGrade, but it only sets targetGrade and the next-point label: no
	/// grade text, date, sound or saving.
	/// </summary>
	private int CheckMinatoGradeForFirst(int _point)
	{
		targetGrade = -1;
		for( int i = minatoGradeTable.Length -1; i >= 0; i-- )
		{
			if( minatoGradeTable[i].requirePoint * 10 <= _point )
			{
				targetGrade = i;
				Debug.Log(targetGrade);
				if( i == minatoGradeTable.Length -1)
				{
					nextRequirePointLabel.text = "MAX";
				}
				else
				{
					nextRequirePointLabel.text = string.Format("{0}", minatoGradeTable[i+1].requirePoint * 10 - _point);
					Debug.Log(minatoGradeTable[i+1].requirePoint * 10);
				}
				break;
			}
		}
		
		return targetGrade;
	}
	
	/// <summary>
	/// Also rewrites the next-point label as a side effect. Returns true when the current points
	/// earn a grade above the stored click level.
	/// </summary>
	public bool IsNewObject()
	{
		int point = MissionManager.Instance.GetMissionPoint();
		int tempTargetGrade = -1;
		for( int i = minatoGradeTable.Length -1; i >= 0; i-- )
		{
			if( minatoGradeTable[i].requirePoint * 10 <= point )
			{
				tempTargetGrade = i;
				Debug.Log(tempTargetGrade);
				if( i == minatoGradeTable.Length -1)
				{
					nextRequirePointLabel.text = "MAX";
				}
				else
				{
					nextRequirePointLabel.text = string.Format("{0}", minatoGradeTable[i+1].requirePoint * 10 - point);
					Debug.Log(minatoGradeTable[i+1].requirePoint * 10);
				}
				break;
			}
		}
		if( tempTargetGrade > DataManager.Instance.GetMinatoClickLevel())
		{
			return true;
		}
		return false;
	}
	
	void OnClick()
	{
		if( pointBar.activeSelf)
		{
			pointBar.SetActive(false);				
		}
		else
		{
			pointBar.SetActive(true);				
		}
	}
}
