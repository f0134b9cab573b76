/*
 * Runs the ten-second invite countdown for one slot. InviteStart shows 10 and starts counting.
 * Update lowers the count once per second of accumulated frame time and, at zero, calls
 * PVP_Friendly.instance.InviteEnd for its slot, which in turn calls this InviteEnd to restore the
 * idle text and the counter. Disabling the object stops the countdown but does not reset the
 * count.
 */
using UnityEngine;

public class PVP_FriendlyInvite : MonoBehaviour
{
    public UILabel text_Desc;
    private bool isInviteStart;

    private float fDelta;
    private int inviteCount = 10;

    private int inviteSlot = -1;

    void Awake()
    {

    }

    void Start()
    {
        text_Desc.text = string.Format(Localization.Get("PVP_FRIENDLY_INVITE_FRIENDS"));
    }

    void OnDisable()
    {
        isInviteStart = false;
    }

    void Update()
    {
        if (!isInviteStart)
            return;

        fDelta += Time.deltaTime;
        // fDelta is set back to 0 rather than reduced by one, so the part of a frame past each
        // second is dropped. Starting from 10, the tenth tick reaches 0 and ends the invite.
        if (fDelta >= 1.0f)
        {
            fDelta = 0.0f;
            inviteCount--;

            text_Desc.text = string.Format(Localization.Get("PVP_FRIENDLY_BEING_INVITED"), inviteCount);

            if (inviteCount <= 0)
            {
                isInviteStart = false;
                PVP_Friendly.instance.InviteEnd(inviteSlot, false);
            }
        }
    }

    public void InviteStart(int slot)
    {
        inviteSlot = slot;

        isInviteStart = true;
        fDelta = 0.0f;
        inviteCount = 10;

        // The first shown value is 10, and the first tick in Update shows 9.
        text_Desc.text = string.Format(Localization.Get("PVP_FRIENDLY_BEING_INVITED"), 10);
    }

    public void InviteEnd()
    {
        text_Desc.text = string.Format(Localization.Get("PVP_FRIENDLY_INVITE_FRIENDS"));
        isInviteStart = false;

        fDelta = 0.0f;
        inviteCount = 10;
    }
}
