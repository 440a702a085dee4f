/*
 * Turns the saved total experience into a zero-based level and progress within that level, using
 * expTable as cumulative thresholds, and shows both in two labels. The level label shows
 * curLevel+1. AddExp saves the new total, advances past any thresholds crossed, pops up the
 * level-up panel and stores the level.
 */
using UnityEngine;

public class ExpManager : MonoBehaviour 
{
	public int[]		expTable;

	int					curExp;
	int					curLevel;

	public UILabel		_levelLabel;
	public UILabel		_expLabel;

	void Awake()
	{
		GameManager.Instance.SetExpManager(this);
	}

	void Start ()
	{
		// expTable {100, 300} with 150 exp gives curLevel 1 and curExp 150 - 100 = 50, shown as 2
		// and 50/200. Exp equal to a threshold does not pass it, because the comparison is strict.
		for(int i=0; i<expTable.Length; ++i)
		{
			if(expTable[i] < DataManager.Instance.GetUserExp())
			{
				curLevel = i+1;
			}
			else
			{
				if(i == 0)
				{
					curExp = DataManager.Instance.GetUserExp();
				}
				else
				{
					curExp = DataManager.Instance.GetUserExp()-expTable[curLevel-1];
				}
				break;
			}
		}

		_levelLabel.text = string.Format("{0}", curLevel+1);

		// Beyond the last threshold, MAX is shown and the level is saved before returning early.
		if(curLevel >= expTable.Length)
		{
			_expLabel.text = string.Format("MAX");
			DataManager.Instance.SetLevel(curLevel);
			return;
		}
		else
		{
			if(curLevel == 0)
			{
				_expLabel.text = string.Format("{0}/{1}", curExp, expTable[curLevel]);
			}
			else
			{
				_expLabel.text = string.Format("{0:N0}/{1:N0}", curExp, expTable[curLevel]-expTable[curLevel-1]);
			}
		}


		if(curLevel != DataManager.Instance.GetLevel())
		{
			DataManager.Instance.SetLevel(curLevel);
		}
	}

	public void AddExp(int _exp)
	{
		DataManager.Instance.AddUserExp(_exp);

		if(expTable.Length <= curLevel)
		{
			return;
		}

		if(expTable[curLevel] < DataManager.Instance.GetUserExp())
		{			
			// Several levels can be crossed in one call; curExp ends as total exp minus the last
			// threshold passed.
			while(curLevel < expTable.Length && expTable[curLevel] < DataManager.Instance.GetUserExp())
			{
				curExp = DataManager.Instance.GetUserExp()-expTable[curLevel];
				curLevel ++;
			}

			// Reuses the level panel if it is already open, otherwise opens a new one, and shows
			// the final level either way.
			if(GameManager.Instance.GetUiPanelManager().IsPopupLevelPanel())
			{
				GameObject panel = GameManager.Instance.GetUiPanelManager().GetLevelPanel();
				panel.GetComponent<LevelupPanel>().PopupPanel(curLevel);
			}
			else
			{
				GameObject panel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.LEVELUP);
				panel.GetComponent<LevelupPanel>().PopupPanel(curLevel);
			}
			DataManager.Instance.SetLevel(curLevel);
		}
		else
		{
			if(curLevel == 0)
			{
				curExp = DataManager.Instance.GetUserExp();
			}
			else
			{
				curExp = DataManager.Instance.GetUserExp()-expTable[curLevel-1];
			}
		}
		
		_levelLabel.text = string.Format("{0}", curLevel+1);
		
		if(curLevel >= expTable.Length)
		{
			_expLabel.text = string.Format("MAX");
		}
		else
		{
			if(curLevel == 0)
			{
				_expLabel.text = string.Format("{0:N0}/{1:N0}", curExp, expTable[curLevel]);
			}
			else
			{
				_expLabel.text = string.Format("{0:N0}/{1:N0}", curExp, expTable[curLevel]-expTable[curLevel-1]);
			}
		}		
	}

	public int GetLevel()
	{
		return curLevel;
	}

	/// <summary>
	/// True once curLevel has passed every entry of expTable.
	/// </summary>
	public bool IsMaxLevel()
	{
		if(expTable.Length <= curLevel)
		{
			return true;
		}
		return false;
	}

	void Update ()
	{
	}
}
