/*
 * Scrolls a UITexture's UV rectangle by uvSpeed per second, vertically or horizontally, and fades
 * its alpha with the scroll position. The moving coordinate falls from 1 to below 0, then wraps
 * back to 1.
 */
using UnityEngine;

public class NGUI_UVAnimation : MonoBehaviour {
 
    public UITexture texture;
    private Material material;
    public float uvSpeed = 0.3f;
    public bool isVertical = true;

    // Use this for initialization
    void Start () {
        if (texture == null)
        {
            texture = this.gameObject.GetComponent<UITexture>();
        }
        // Kept so Update can put the material back if the texture loses it.
        material = texture.material;
    }
 
    // Update is called once per frame
    void Update () {
        if (texture.material == null)
        {
            texture.material = material;
        }
        float offset = Time.deltaTime * uvSpeed;
        Rect rect = texture.uvRect;
        if (isVertical)
        {
            if (rect.y < 0)
            {
                rect.y = 1.0f;
            }
            rect.y -= offset;
            // 透明度也要慢慢变化 抛物线方程
            float alpha = -4 * (rect.y - 0.4f) * (rect.y - 0.4f) + 0.64f;
            texture.alpha = alpha < 0 ? 0 : alpha;
            // 应该是上半轴的抛物线 下半轴不显示
        }
        else
        {
            if (rect.x < 0)
            {
                rect.x = 1.0f;
            }
            rect.x -= offset;
            float alpha = -4 * (rect.x - 0.4f ) * (rect.x - 0.4f )  + 0.64f;
            texture.alpha = alpha < 0 ? 0 : alpha;
        }
        texture.uvRect = rect;
    }
}
