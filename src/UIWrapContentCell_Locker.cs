/*
 * Base list cell for locker items that stores the sequence it shows and plays the button sound on
 * click; both methods are virtual.
 */
using UnityEngine;

public class UIWrapContentCell_Locker : MonoBehaviour
{
    public UILabel Label_Title;
    public UILabel Label_Description;

    protected GameObject GameObject_Image;
    public GameObject GameObject_ImageParent;
    
    protected int levelLimit;


    /// <summary>
    /// Starts at -1, the same value as ITEM_NOT_INSERTED.
    /// </summary>
    public long itemSeq = -1;

    protected readonly int ITEM_NOT_INSERTED = -1;

    public virtual void SetCellInfoFromSeq(long seq)
    {

        itemSeq = seq;
    }

    public virtual void OnClick_Cell()
    {
        
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
    }
}
