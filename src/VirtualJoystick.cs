/*
 * On-screen joystick built on a drag-drop item. Dragging moves the stick, optionally clamped per
 * axis, and records its offset from the rest position captured in Awake. FixedUpdate passes that
 * offset to the move callback whenever it is non-zero, and ending the drag snaps the stick back
 * and calls the release callback.
 */
using UnityEngine;
using System;

public class VirtualJoystick : UIDragDropItem
{
    private Action<Vector2> m_OnMoveJoystick;
    private Action          m_OnReleaseJoystick;

	public UISprite Sprite_BG;
    public Vector2 m_restrictValue = new Vector2(0.0f, 0.0f);
    public Vector2 m_dragSpeed = new Vector2(1.0f, 1.0f);
    private Vector2 m_currentDelta = Vector2.zero;
    private float m_maxDragSpeed_X = 5.0f;
    private float m_maxDragSpeed_Y = 5.0f;

    private Vector3 m_defaultStickPos = Vector3.zero;
    private Vector3 m_pressStickPos = Vector3.zero;

    void Awake()
    {
        m_defaultStickPos = transform.localPosition;
    }

    void FixedUpdate()
    {
        if (m_currentDelta != Vector2.zero && m_OnMoveJoystick != null)
        {
            m_OnMoveJoystick(m_currentDelta);
        }
    }

    public void SetMoveJoystickAction(Action<Vector2> action)
    {
        m_OnMoveJoystick = action;
    }

    public void SetReleaseJoystickAction(Action action)
    {
        m_OnReleaseJoystick = action;
    }

    protected override void OnDragDropMove(Vector2 delta)
    {
        // Each drag step is scaled by the drag speed, capped at 5 per axis.
        Vector2 currentDelta = new Vector2(delta.x * Mathf.Min(m_dragSpeed.x, m_maxDragSpeed_X),
                                           delta.y * Mathf.Min(m_dragSpeed.y, m_maxDragSpeed_Y));

        Vector3 newPosition = mTrans.localPosition + new Vector3(currentDelta.x, currentDelta.y);

        // A positive restrict value clamps that axis to ±value around local zero; zero or less
        // leaves the axis free.
        if (m_restrictValue.x > 0.0f)
        {
            newPosition.x = Mathf.Min(Mathf.Max(newPosition.x, -m_restrictValue.x), m_restrictValue.x);
        }

        if (m_restrictValue.y > 0.0f)
        {
            newPosition.y = Mathf.Min(Mathf.Max(newPosition.y, -m_restrictValue.y), m_restrictValue.y);
        }

        mTrans.localPosition = newPosition;


        // The reported offset is the distance from the rest position times the uncapped drag
        // speed, so rest x 0, stick x 20 and speed 2 give 40.
        m_currentDelta = new Vector2((newPosition.x - m_defaultStickPos.x) * m_dragSpeed.x,
                                     (newPosition.y - m_defaultStickPos.y) * m_dragSpeed.y);
    }

    protected override void OnDragDropEnd()
	{
        base.OnDragDropEnd();

        // Zeroing the delta stops FixedUpdate from sending further moves.
        m_currentDelta = Vector2.zero;
        mTrans.localPosition = m_defaultStickPos;
        
        if (m_OnReleaseJoystick != null)
        {
            m_OnReleaseJoystick();
        }
	}
}
