/*
 * Fills one ability row: the ability's name, then the current value and the next value joined by
 * ">" inside NGUI colour tags.
 */
using UnityEngine;

public class Slot_EnchantStat : MonoBehaviour
{

	public UILabel Text_StatName;
	public UILabel Text_StatValue;

	public void SetStat(Shared.eAbility type, int curValue, int nextValue)
	{
		Text_StatName.text = NSUtils.GetAbilityName(type);
		Text_StatValue.text = string.Format("[F04141]{0}[-] > [FFF200]{1}[-]", curValue, nextValue);
	}

}
