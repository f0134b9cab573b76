/*
 * Builds NGUI labels from the label table. It clones the template label once per table row and
 * applies that row's text, font size, pivot, position, width, depth, colors and effect to the
 * clone. Access goes through a singleton that is found or created on first use and survives scene
 * loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LabelManager : MonoBehaviour
{
	public UILabel Text_Origin;

	protected static LabelManager instance;

	public static LabelManager Instance
	{
		get
		{
			// First access searches the scene for an existing component and creates a new
			// GameObject only when none is found.
			if (instance == null)
			{
				instance = (LabelManager)FindObjectOfType(typeof(LabelManager));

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
		DontDestroyOnLoad(this);
	}

	public void MakeUILabel(int index, GameObject parent)
	{
		List<LabelInfo> label_info_list = Global_LabelTable.GetLabel(index);
		// An index with no table rows produces no labels.
		if (label_info_list == null)
		{
			return;
		}

		for (int i = 0; i < label_info_list.Count; ++i)
		{
			LabelInfo info = label_info_list[i];
			UILabel label = (UILabel)Instantiate(Text_Origin);
			label.transform.parent = parent.transform;
			// Clones are named by their position in the row list; for example, the third row
			// becomes Text_2.
			label.transform.name = string.Format("Text_{0}", i);

			SetLabelInfo(label, info);
		}
	}

	/// <summary>
	/// Pivot and effect names are parsed with Enum.Parse, which throws on an unknown name. The
	/// catch swallows any exception, so a bad row leaves the clone with only the properties set
	/// before the failing step.
	/// </summary>
	void SetLabelInfo(UILabel label, LabelInfo info)
	{
		try
		{
			label.enabled = true;
			label.transform.localScale = new Vector3(1, 1, 1);
			label.overflowMethod = UILabel.Overflow.ResizeHeight;
			label.text = Localization.Get(info.text);
			label.fontSize = info.fontSize;
			label.pivot = (UIWidget.Pivot)Enum.Parse(typeof(UIWidget.Pivot), info.pivot);
			label.transform.localPosition = TypeCast.Cast(info.position);
			label.width = info.width;
			label.depth = info.depth;

			label.color = TypeCast.Cast(info.color_label);
			label.effectStyle = (UILabel.Effect)Enum.Parse(typeof(UILabel.Effect), info.effect);
			label.effectDistance = new Vector2(info.vec_effect_x, info.vec_effect_y);
			label.effectColor = TypeCast.Cast(info.color_effect);
			label.ResizeCollider();
		}
		catch (Exception)
		{
		}
	}
}
