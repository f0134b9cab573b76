/*
 * Shows one statistics row: the stat name, the player's value and the comparison value, with the
 * caller choosing the colors of the two value labels.
 */
using UnityEngine;

public class UIWrapContent_MyRecordItem : MonoBehaviour
{
    public UILabel Text_RecordType;
    public UILabel Text_MyRecord;
    public UILabel Text_AverRecord;
    public void SetRecord(string type, string myRecord, string averRecord, Color myColor, Color averColor)
    {
        Text_RecordType.text = type;
        Text_MyRecord.text = myRecord;
        Text_AverRecord.text = averRecord;
		
		Text_MyRecord.color = myColor;
		Text_AverRecord.color = averColor;
    }
}
