using UnityEngine;

/// <summary>
/// Twelve-row table comparing a player's records in element 0 with the averages in element 1.
/// </summary>
public class UIWrapContent_MyRecord : UIWrapContent
{
    [HideInInspector]
    public string[] strMyRecordType;
    
	// 웹서버에서 응답받은 기록 통계.
	private Shared.PlayerRecordStatistics[] recordStatistics;
	
	// 내 기록정보인가?
	private bool isMe;
	
	private string currentLanguage = string.Empty;
	
	private readonly Color defaultColor = new Color(65.0f / 255.0f, 76.0f / 255.0f, 76.0f / 255.0f);
	
    void Awake()
    {
        base.onInitializeItem = this.InitItem;
    }
	
	void OnEnable()
    {
		// Labels are rebuilt only when the language has changed since the last enable, so
		// switching language updates them.
		if(Localization.language.CompareTo(currentLanguage) != 0)
		{
			currentLanguage = Localization.language;
			
			// Entry i is the label for row i in InitItem. Type 04 has no row, so the order must
			// stay in step with the switch below.
			string[] recordType = {
				Localization.Get("PROFILE_INFO_RECORD_TYPE_01"),//'Longest Drive Distance (m)',
				Localization.Get("PROFILE_INFO_RECORD_TYPE_02"),//'Longest Chip-In Distance (m)',
				Localization.Get("PROFILE_INFO_RECORD_TYPE_03"),//'Longest Putt Distance (m)',
				Localization.Get("PROFILE_INFO_RECORD_TYPE_05"),//'Avg. Tee-shot Distance (m)',
				Localization.Get("PROFILE_INFO_RECORD_TYPE_06"),//'Fairway Hit Ratio (%)',
				Localization.Get("PROFILE_INFO_RECORD_TYPE_07"),//'Avg. Putt Count (/Game)',			
				Localization.Get("PROFILE_INFO_RECORD_TYPE_08"),//'Parks Saved Ratio (%)',
				Localization.Get("PROFILE_INFO_RECORD_TYPE_09"),//'Parks Breakage Ratio (%)',
				Localization.Get("PROFILE_INFO_RECORD_TYPE_10"),//'Hole in One (/Round)',
				Localization.Get("PROFILE_INFO_RECORD_TYPE_11"),//'Albatross (/Game)',
				Localization.Get("PROFILE_INFO_RECORD_TYPE_12"), //'Eagle (/Game)',				
				Localization.Get("PROFILE_INFO_RECORD_TYPE_13"), //'Birdie (/Game)',				
			};
			
			strMyRecordType = recordType;
		}
    }

    public virtual void UpdateList(Shared.PlayerRecordStatistics[] records, bool isMe)
    {
		recordStatistics = records;
		
		// Twelve rows, indices -11..0; InitItem maps each to 0..11 with Mathf.Abs.
		minIndex = -11;
		maxIndex = 0;
		
		this.isMe = isMe;
		Reset();
    }
    public void InitItem(GameObject go, int wrapIndex, int realIndex)
    {
        int index = Mathf.Abs(realIndex);
        UIWrapContent_MyRecordItem item = go.GetComponent<UIWrapContent_MyRecordItem>();
        // Does nothing until UpdateList has supplied data; recordStatistics must hold at least two
        // elements.
        if (item != null && recordStatistics != null)
        {            
			string strMyRecord = string.Empty;
			string strAverRecord = string.Empty;

			string strMyRecordSub = string.Empty;
			
			Color myRecordTextColor = defaultColor;
			Color averRecordTextColor = defaultColor;
			
			// 1. Longest Drive Distance (m)
			// 2. Longest Chip-In Distance (m)
			// 3. Longest Putt Distance (m)
			// 5. Avg. Tee-shot Distance (m)
			// 6. Fairway Hit Ratio (%)
			// 7. Avg. Putt Count (/Game)			
			// 8. Parks Saved Ratio (%)
			// 9. Parks Breakage Ratio (%)
			// 10. Hole in One (/Round)
			// 11. Albatross (/Game)
			// 12. Eagle (/Game)				
			// 13. Birdie (/Game)				
			switch(index)
			{
			// Each row reads the same statistic from the player, element 0, and from the average,
			// element 1.
			case 0:
				strMyRecord = recordStatistics[0].longest_drive_dist.ToString();
				strAverRecord = recordStatistics[1].longest_drive_dist.ToString();
				
				break;
			case 1:
				strMyRecord = recordStatistics[0].longest_chipin_dist.ToString();
				strAverRecord = recordStatistics[1].longest_chipin_dist.ToString();
				break;
			case 2:
				strMyRecord = recordStatistics[0].longest_putt_dist.ToString();
				strAverRecord = recordStatistics[1].longest_putt_dist.ToString();
				break;
			case 3:
				strMyRecord = recordStatistics[0].AvgTeeShotDist().ToString();
				strAverRecord = recordStatistics[1].AvgTeeShotDist().ToString();
				break;
			case 4:
				strMyRecord = recordStatistics[0].FairwayHitRatio().ToString();
				strAverRecord = recordStatistics[1].FairwayHitRatio().ToString();
				break;
			case 5:
				strMyRecord = recordStatistics[0].AvgPuttCnt().ToString();
				strAverRecord = recordStatistics[1].AvgPuttCnt().ToString();
				break;
			case 6:
				strMyRecord = recordStatistics[0].ParSaveRatio().ToString();
				strAverRecord = recordStatistics[1].ParSaveRatio().ToString();
				break;
			case 7:
				strMyRecord = recordStatistics[0].ParBreakRatio().ToString();
				strAverRecord = recordStatistics[1].ParBreakRatio().ToString();
				break;
			case 8:
				strMyRecord = recordStatistics[0].hole_in_one_cnt.ToString();
				strAverRecord = recordStatistics[1].hole_in_one_cnt.ToString();
				break;
			case 9:
				strMyRecord = recordStatistics[0].albatross_cnt.ToString();
				strAverRecord = recordStatistics[1].albatross_cnt.ToString();
				break;
			case 10:
				strMyRecord = recordStatistics[0].eagle_cnt.ToString();
				strAverRecord = recordStatistics[1].eagle_cnt.ToString();
				break;
			case 11:
				strMyRecord = recordStatistics[0].birdie_cnt.ToString();
				strAverRecord = recordStatistics[1].birdie_cnt.ToString();
				break;
			}

			//기록이 좋으면(승리,거리) Yellow 나쁘면(패배, 거리) Red 
			#region color Option
			// string value => float value
			float myRecord = float.Parse(strMyRecord);
			float averRecord = float.Parse(strAverRecord);
			
			// When viewing someone else, the average column is coloured; when viewing oneself,
			// one's own column is coloured. Equal values keep the default colour.
			if(isMe == false) // 비교상대
			{
				// For putt count a lower number is better, so the colours swap. For example, 1.8
				// against an average of 2.1 counts as good.
				if( index == 5 ) // 평균 퍼팅수는 조금 반대로 생각한다.
				{
					if(myRecord > averRecord)
					{
						averRecordTextColor = NSUtils.color_Scoreboard4;
					}
					else if(myRecord < averRecord)
					{
						averRecordTextColor = NSUtils.color_Scoreboard2;				
					}
				}
				else
				{
					if(myRecord < averRecord)
					{
						averRecordTextColor = NSUtils.color_Scoreboard4;
					}
					else if(myRecord > averRecord)
					{
						averRecordTextColor = NSUtils.color_Scoreboard2;				
					}
				}
			}
			else // 내 자신의 능력치
			{
				if( index == 5 ) // 평균 퍼팅수는 조금 반대로 생각한다.
				{
					if(myRecord > averRecord)
					{
						myRecordTextColor = NSUtils.color_Scoreboard2;				
					}
					else if(myRecord < averRecord)
					{
						myRecordTextColor = NSUtils.color_Scoreboard4;
					}
				}
				else
				{
					if(myRecord < averRecord)
					{
						myRecordTextColor = NSUtils.color_Scoreboard2;				
					}
					else if(myRecord > averRecord)
					{
						myRecordTextColor = NSUtils.color_Scoreboard4;
					}
				}
			}

			// 새로 필요없는 문구는 제거. 'm', 'round'등등
			switch(index)
			{
			case 0:
			case 1:
			case 2:
			case 3:
				// 1. Longest Drive Distance (m)
				// 2. Longest Chip-In Distance (m)
				// 3. Longest Putt Distance (m)
				// 5. Avg. Tee-shot Distance (m)					
				strMyRecord = string.Format("{0:0.##} ", myRecord) + CommonDataCenter.DistanceUnit.ToString();
				strAverRecord = string.Format("{0:0.##} ", averRecord) + CommonDataCenter.DistanceUnit.ToString();					
				break;
			case 5:
				// 7. Avg. Putt Count (/Game)	
				strMyRecord = string.Format("{0:0.##}", myRecord);
				strAverRecord = string.Format("{0:0.##}", averRecord);	
				break;
			case 4: 
			case 6:
			case 7:
				// 6. Fairway Hit Ratio (%)
				// 8. Parks Saved Ratio (%)
				// 9. Parks Breakage Ratio (%)
				strMyRecord = string.Format("{0:0.##} %", myRecord);
				strAverRecord = string.Format("{0:0.##} %", averRecord);			
				break;
			case 8:
			case 9:
			case 10:
			case 11:
				// 10. Hole in One (/Round)	
				// 11. Albatross (/Game)
				// 12. Eagle (/Game)				
				// 13. Birdie (/Game)	
				strMyRecord = string.Format("{0:0.##}", myRecord);
				strAverRecord = string.Format("{0:0.##}", averRecord);						
				break;
			}
			
			#endregion
			
			// The label comes from strMyRecordType, so OnEnable must have run before rows are
			// filled.
			item.SetRecord(strMyRecordType[index], strMyRecord, strAverRecord, myRecordTextColor, averRecordTextColor);
        }
    }
}
