/*
 * Collects integer stone values in the order they are added. GetLastValue returns the newest
 * value, or 0 when the list is empty, and Sum adds them all, giving 0 for an empty list.
 */
using System.Collections.Generic;

public class StoneValue 
{
	public List<int>		stone_list = new List<int>();

	public StoneValue(){}

	public void Init()
	{		
		stone_list.Clear();
	}

	public int GetLastValue()
	{
		if(stone_list.Count > 0)
		{
			return stone_list[stone_list.Count - 1];
		}

		return 0;
	}

	public void Add(int value)
	{
		stone_list.Add(value);
	}

	public int Sum()
	{
		int value = 0;

		for(int i=0;i<stone_list.Count;i++)
		{
			value = value + stone_list[i];
		}

		return value;
	}
}
