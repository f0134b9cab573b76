/*
 * Chat panel base class that receives PVPConnector packets and routes each one by its sub-code to
 * a handler in m_ProcessFunc. Awake lets a subclass fill that table through
 * connectPacketProcessFunc and then registers ProcessPacket. OnDestroy unregisters it, so a
 * destroyed panel receives no more packets. Closing only deactivates the object.
 */
using System;
using UnityEngine;

/// <summary>
/// 일반 채팅창.
/// </summary>
public class Panel_CommonChatGlobal : MonoBehaviour
{
	public CommonChatGlobal chatObject;

	public delegate void PacketProcessFunc(string message);

	protected Action<string, Color> recvChatMsgFunc = null;

	/// <summary>
	/// Indexed by packet sub-code; the 100 slots match the bound checked in ProcessPacket, and
	/// empty slots are skipped.
	/// </summary>
	public PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[100];

	#region MONOBEHAVIOUR
	private void Awake()
	{
		// The table is filled before registering so that the first packet already finds its
		// handler.
		connectPacketProcessFunc();

		PVPConnector.AddProcessCallBack(ProcessPacket);
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		PVPConnector.RemoveProcessCallBack(ProcessPacket);
	}
	#endregion MONOBEHAVIOUR

	protected virtual void connectPacketProcessFunc()
	{
	}
	private void ProcessPacket(NetLib.Packet packet)
	{
		// Sub-codes of 100 or more fall outside the table and are dropped. For example, sub 5
		// calls slot 5 only if a handler was set there.
		if (packet.m_SUB >= 100)
			return;

		if (m_ProcessFunc[packet.m_SUB] != null)
		{
			m_ProcessFunc[packet.m_SUB](packet.m_Message);
		}
	}

	protected virtual void ProcessBroadcastChat(string message)
	{
	}

	/// <summary>
	/// 채팅창 닫기 버튼을 눌렀을 때 오는 메소드.
	/// </summary>
	public virtual void CloseChatWindow()
	{
		// 안보이게 한다.
		gameObject.SetActive(false);
	}

	public void OnClick_CloseButton()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		CloseChatWindow();
	}

	/// <summary>
	/// Replaces any earlier callback, and the stored delegate is left for subclasses to use.
	/// </summary>
	public void setRecvChatMsgFunc(Action<string, Color> msgFunction)
	{
		this.recvChatMsgFunc = msgFunction;
	}

	public void sendWhisperMessage(int userCode)
	{
	}

}
