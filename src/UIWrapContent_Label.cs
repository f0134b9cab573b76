/*
 * Binds a list of strings to an NGUI UIWrapContent. UpdateStringList stores the list, sets the
 * index range -(Count-1)..0 and resets the layout. SetListItem uses Abs(realIndex) as the
 * position, hides cells past the end and writes the string into each remaining cell's UILabel.
 */
using System.Collections.Generic;

public class UIWrapContent_Label : UIWrapContent 
{
    private List<string> List_String = new List<string>();

    void Awake() 
    {
        //
        // UIWrapContent
        //
        onInitializeItem = SetListItem;
    }

    public virtual void UpdateStringList(List<string> newList)
    {
        List_String = newList;

        //
        // UIWrapContent
        //
        minIndex = -(List_String.Count - 1);
        maxIndex = 0;
        Reset(true);
    }

    /// <summary>
    /// Set the data to the cell.
    /// </summary>
    void SetListItem(UnityEngine.GameObject go, int wrapIndex, int realIndex)
    {
        //
        // UIWrapContent
        //
        int index = UnityEngine.Mathf.Abs(realIndex);
        if (index < 0 || index >= List_String.Count) 
        {
            go.SetActive(false);
            return;
        }
        go.SetActive(true);

        UILabel text = go.GetComponent<UILabel>();
        if (text == null) { return; }

        text.text = List_String[index];
    }
}
