/*
 * Club item popup that shows four bonus values and forwards wear, close and locker clicks to its
 * parent by message name.
 */
using UnityEngine;

public class Popup_Item_Club2 : ItemPopup
{
    public UILabel[] label_Vals;

    private string callback_Wear;
    private string callback_Close;

    private int product_seq;

	// Use this for initialization
	void Start()
    {

	}

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public void SetCallback(string func_wear, string func_close)
    {
        callback_Wear = func_wear;
        callback_Close = func_close;
    }

    public void OnBtn_Wear()
    {
		if ( parent != null )
		{
			// A positive product_seq is sent instead of the item index, so shop products are
			// identified by their sequence.
			if ( product_seq > 0 )
				parent.SendMessage( callback_Wear, product_seq );
			else
				parent.SendMessage( callback_Wear, itemIdx );
		}
    }

	public void OnBtn_Locker()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if ( parent != null )
			parent.SendMessage( "OnBtn_ChangeType",  SendMessageOptions.DontRequireReceiver );
	}

    protected override void OnBtn_Close()
    {
		if ( parent != null )
			parent.SendMessage( callback_Close, itemIdx );

        base.OnBtn_Close();
    }

    public void Initialize(int item_idx, int product_seq = 0)
    {

    }

    /// <summary>
    /// Fills the first four labels with a plus sign, for example 3 becomes "+3"; vals and
    /// label_Vals each need at least four entries.
    /// </summary>
    void SetPopupContents(int[] vals)
    {
        for (int i = 0; i < 4; i++)
            label_Vals[i].text = "+" + vals[i].ToString();
    }
}
