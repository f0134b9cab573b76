// Stand-in for RenderQueueModifier, the NGUI community script that draws an effect's renderer in front of
// (or behind) the widget it targets. Only the target is kept; nothing is drawn here.
using UnityEngine;

public class RenderQueueModifier : MonoBehaviour
{
	public UIWidget m_target;
}
