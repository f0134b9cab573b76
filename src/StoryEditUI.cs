/*
 * Lets a tester pick a story script by type and index from two wrap-content lists and play it on
 * the parent story panel. The type list holds every show type name. Choosing a type refills the
 * index list with the indexes the story table has for it, and Text_Info echoes the chosen pair.
 * Parse errors from list labels are swallowed, so the previous selection stays.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class StoryEditUI : MonoBehaviour {

    public Panel_StoryScript m_parent;

    public UILabel Text_Info;

    public UIWrapContent_Label WrapCotent_ShowType;
    public UIWrapContent_Label WrapCotent_Index;

    private eStoryScriptShowType cur_showType;
    /// <summary>
    /// Starts at 1 and keeps its old value when a chosen type has no scripts in the table.
    /// </summary>
    private int cur_index = 1;


    // Use this for initialization
    void Start ()
    {
        SetEditUI();
	}

    public void SetEditUI()
    {
        SetStoryType();
        SetStoryIndex(eStoryScriptShowType.FIRST_VISIT_LICENSE);

        UpdateSelectStory();
    }

    void SetStoryType ()
    {
        List<string> list_type = new List<string>();

        // Lists enum names from FIRST_VISIT_LICENSE up to, but not including, MAX. ChangeStoryType
        // parses these names back, so the list text must remain the exact ToString output.
        for (eStoryScriptShowType shotType = eStoryScriptShowType.FIRST_VISIT_LICENSE;shotType < eStoryScriptShowType.MAX; ++shotType)
        {
            list_type.Add(shotType.ToString());
        }

        cur_showType = eStoryScriptShowType.FIRST_VISIT_LICENSE;
        WrapCotent_ShowType.UpdateStringList(list_type);
    }

    void SetStoryIndex (eStoryScriptShowType showType)
    {
        Dictionary<StoryScriptKey, List<StoryScript>> list_storyScript = Global_StoryScriptTable.GetAllStoryScript();

        List<string> list_index = new List<string>();

        // Indexes appear in the dictionary's enumeration order, and the first one becomes the
        // current index.
        foreach (StoryScriptKey storyKey in list_storyScript.Keys)
        {
            if (showType == storyKey.showType)
            {
                List<StoryScript> list_script = list_storyScript[storyKey];

                list_index.Add( storyKey.Index.ToString() );
            }
        }

        WrapCotent_Index.UpdateStringList(list_index);

        if (list_index.Count > 0)
        {
            try
            {
                cur_index = int.Parse(list_index[0]);
            }catch(Exception e)
            { }
        }
    }

    public void ChangeStoryType(UILabel Text_ShowType)
    {
        try
        {
            eStoryScriptShowType showType = (eStoryScriptShowType)System.Enum.Parse(typeof(eStoryScriptShowType), Text_ShowType.text);
            cur_showType = showType;

            SetStoryIndex(showType);

            UpdateSelectStory();
        }
        catch (Exception e)
        {

        }
    }

    public void ChangeStoryIndex(UILabel Text_Index)
    {
        try
        {
            // A label whose text is not an integer throws, leaving cur_index and Text_Info
            // unchanged.
            cur_index = int.Parse(Text_Index.text);

            UpdateSelectStory();
        }
        catch (Exception e)
        {

        }
    }

    void UpdateSelectStory()
    {
        Text_Info.text = string.Format("{0}-{1}",cur_showType.ToString(),cur_index);
    }


    public void ShowStory()
    {
        try
        {
            StoryScriptKey key = new StoryScriptKey();
            key.showType = cur_showType;
            key.Index = cur_index;

            List<StoryScript> script = Global_StoryScriptTable.GetStoryScript(key);

            // A null list means the table has no script for this type and index, so the panel
            // stays closed and the message replaces the selection text.
            if(script != null)
            {
                // Passes no completion callback, then hides this edit UI so only the playing story
                // remains.
                m_parent.SetStoryScript(script, null);
                m_parent.ShowCurrentScript();

                this.gameObject.SetActive(false);
            }else
            {
                Text_Info.text = "not exist stroy";
            }

        }
        catch (Exception e)
        {

        }
    }

}
