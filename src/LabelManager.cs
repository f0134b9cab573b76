using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lazily found or created singleton that builds UILabels from label table rows.
/// </summary>
public class LabelManager : MonoBehaviour
{
	public UILabel Text_Origin;

	protected static LabelManager instance;

	public static LabelManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (LabelManager)FindObjectOfType(typeof(LabelManager));

				// With no scene instance a bare one is made, whose Text_Origin is unset.
				if (instance == null)
				{
					GameObject obj = new GameObject(typeof(LabelManager).ToString());
					instance = obj.AddComponent<LabelManager>();
				}
			}

			return instance;
		}
	}

	void Awake()
	{
		// Kept across scene loads so the singleton survives.
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Clones Text_Origin once per table row under parent, named Text_0, Text_1, ....
	/// </summary>
	public void MakeUILabel(int index, GameObject parent)
	{
		List<LabelInfo> label_info_list = Global_LabelTable.GetLabel(index);
		if (label_info_list == null)
		{
			return;
		}

		for (int i = 0; i < label_info_list.Count; ++i)
		{
			LabelInfo info = label_info_list[i];
			UILabel text = (UILabel)Instantiate(Text_Origin);
			text.transform.parent = parent.transform;
			text.transform.name = string.Format("Text_{0}", i);

			SetLabelInfo(text, info);
		}
	}

	void SetLabelInfo(UILabel text, LabelInfo info)
	{
		// Any bad row value, such as an unknown pivot or effect name, aborts the remaining
		// settings for that label silently.
		try
		{
			text.enabled = true;
			text.transform.localScale = new Vector3(1, 1, 1);
			text.overflowMethod = UILabel.Overflow.ResizeHeight;
			text.text = Localization.Get(info.text);
			text.fontSize = info.fontSize;
			text.pivot = (UIWidget.Pivot)Enum.Parse(typeof(UIWidget.Pivot), info.pivot);
			text.transform.localPosition = TypeCast.Cast(info.position);
			text.width = info.width;
			text.depth = info.depth;

			text.color = TypeCast.Cast(info.color_label);
			text.effectStyle = (UILabel.Effect)Enum.Parse(typeof(UILabel.Effect), info.effect);
			text.effectDistance = new Vector2(info.vec_effect_x, info.vec_effect_y);
			text.effectColor = TypeCast.Cast(info.color_effect);
			text.ResizeCollider();
		}
		catch (Exception)
		{
		}
	}
}
