/*
 * Each frame, computes how much of the effect sticks out past the left and right edges of the
 * panel's clip region. It turns that overlap into a horizontal UV window and sends it to every
 * listed mesh renderer's material as _Clipping.
 */
using UnityEngine;

public class EffectClipping : MonoBehaviour {
    public UIPanel ClippingPanel;
    public Transform	Effect;
    public int Effect_Width;

    public GameObject[]	materialObjects;

    public Vector4 TextureUV;

    void Update () {
	    ClippingEffect ();

	    for(int i=0; i<materialObjects.Length; ++i)
	    {
		    if( materialObjects[i] != null )
		    {
			    MeshRenderer renderer = materialObjects[i].GetComponent<MeshRenderer>();
			    if( renderer != null )
			    {
				    // The clip is set on this renderer's own material, so the shared material stays untouched.
				    renderer.material.SetVector("_Clipping", TextureUV);
			    }
		    }
	    }
    }

    /// <summary>
    /// With a panel centered at 0 and 200 wide, the left edge is -100. An effect whose summed x is
    /// -130 with width 100 has its left edge at -180, so it is 80 out. The rate is then (100 - 80)
    /// / 100 = 0.2, giving UV x = 0.8. Effect_Width / 2 uses integer division.
    /// </summary>
    public void ClippingEffect()
    {
	    // Starts from the full window each call, so an effect fully inside the clip region is not
	    // clipped.
	    TextureUV = new Vector4(0, 0, 1, 1);

	    Vector4 clipRegion = ClippingPanel.finalClipRegion;

	    float fPanelLeftSide = clipRegion.x - clipRegion.z / 2;
	    float fEffectLeftSide = Effect.localPosition.x + this.transform.localPosition.x - Effect_Width / 2;

	    if (fEffectLeftSide < fPanelLeftSide) {
		    float distOut = Mathf.Abs(fPanelLeftSide - fEffectLeftSide);
		    float fRate = Mathf.Max (0, Effect_Width - distOut) / Effect_Width;

		    TextureUV.x = 1 - fRate;
	    }


	    float fPanelRightSide = clipRegion.x + clipRegion.z / 2;
	    float fEffectRightSide = Effect.localPosition.x + this.transform.localPosition.x + Effect_Width / 2;

	    if (fPanelRightSide < fEffectRightSide) {
		    float distOut = Mathf.Abs(fEffectRightSide - fPanelRightSide);
		    float fRate = Mathf.Max (0, Effect_Width - distOut) / Effect_Width;

		    TextureUV.z = fRate;
	    }
    }
}
