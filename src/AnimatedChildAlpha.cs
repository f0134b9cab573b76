/*
 * Sets the alpha of every UIWidget under this object, including inactive ones, to m_Alpha in each
 * LateUpdate.
 */
using UnityEngine;

public class AnimatedChildAlpha : MonoBehaviour
{
    private UIWidget[] mWidget;

	[Range(0.0f, 1.0f)]
	public float m_Alpha = 1f;
	void OnEnable ()
    {
        mWidget = GetComponentsInChildren<UIWidget>(true);
	}
	
	void LateUpdate ()
    {
        mWidget = GetComponentsInChildren<UIWidget>(true);
        for (int i=0;i< mWidget.Length;i++)
        {
            mWidget[i].alpha = m_Alpha;
        }
	}
}
