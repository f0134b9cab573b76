/*
 * Downloads a profile picture from a URL and shows it as a child UITexture, optionally masked with
 * maskingTexture. SetProfileImage removes any current picture, stores the URL and display
 * settings, and clears isProfileImageRequest. The next Update sees the cleared flag and sends a
 * single request. ProfileImageRequestEnd builds the texture from the returned bytes and attaches
 * the new child object.
 */
using UnityEngine;

public class ProfileImage : MonoBehaviour {

	private int imageDepth;
	private GameObject m_ProfileImage;
    private string strProfileImageUrl = string.Empty;
    public Texture2D maskingTexture;
    /// <summary>
    /// True means no request is pending; only SetProfileImage clears it, and Update sets it back
    /// after sending.
    /// </summary>
    private bool isProfileImageRequest = true;
    private float fProfileWidth = 45f;
    private bool isClipping = true;
    private bool isMask = true;
    private Color colorSet = Color.white;

	void Update () {
        if (!isProfileImageRequest)
        {
            RequestProfileImage();
            isProfileImageRequest = true;
        }
	}

    void OnDestroy()
    {
    }

    /// <summary>
    /// 프로필의 이미지를 제거합니다
    /// </summary>
    public void RemoveProfileImage()
    {
        if (m_ProfileImage != null)
        {
            DestroyImmediate(m_ProfileImage);
            m_ProfileImage = null;
        }
    }

    /// <summary>
    /// 프로필의 이미지를 표시 합니다.
    /// </summary>
    public void SetProfileImage(string _strProfileImageUrl, float _fProfileWidth, bool _isClipping = true, bool _isMask = true ,int _depth = 0)
    {
        if (m_ProfileImage != null)
        {
            DestroyImmediate(m_ProfileImage);
            m_ProfileImage = null;
        }
        // An empty or null URL leaves no picture and sends no request, while the stored URL and
        // settings keep their previous values.
        if (!string.IsNullOrEmpty(_strProfileImageUrl))
        {
            this.strProfileImageUrl = _strProfileImageUrl;
            this.isProfileImageRequest = false;
            this.fProfileWidth = _fProfileWidth;
            this.isClipping = _isClipping;
            this.isMask = _isMask;
            this.imageDepth = _depth;
        }
    }

    public void SetColor(Color color)
    {
        colorSet = color;
    }

    /// <summary>
    /// 프로필 이미지를 요청합니다
    /// </summary>
    public void RequestProfileImage()
    {
        ResourceManager.RequestResource_ProfileImage(strProfileImageUrl, ProfileImageRequestEnd, 1);
    }

    /// <summary>
    /// 프로필 이미지의 url주소를 가져옵니다
    /// </summary>
    public string getProfileImageURL()
    {
        return strProfileImageUrl;
    }

    /// <summary>
    /// 프로필 이미지 요청이 종료되었다
    /// </summary>
    private void ProfileImageRequestEnd(ResourceResponse res)
    {
        // LoadImage sizes the texture to the decoded image; filter and wrap modes are set only
        // when decoding succeeds.
        Texture2D texture = new Texture2D((int)fProfileWidth, (int)fProfileWidth, TextureFormat.DXT5, false);
        if (texture.LoadImage(res.data))
        {
            texture.filterMode = FilterMode.Bilinear;
            texture.wrapMode = TextureWrapMode.Clamp;
        }

        // Unity's overloaded equality treats a destroyed component as null, so a response arriving
        // after this object was destroyed builds nothing.
        if (this == null || this.gameObject == null)
            return;
        GameObject profile = new GameObject();
        profile.transform.parent = this.gameObject.transform;
        UITexture ut = profile.AddComponent<UITexture>();
        ut.mainTexture = texture;

        ut.pivot = UIWidget.Pivot.TopLeft;
        ut.color = colorSet;
        // The mask shader takes the picture as _MainTex and maskingTexture as _AlphaTex; without a
        // mask, a plain transparent colored shader is used.
        if (isMask)
        {
            if (isClipping) ut.shader = Shader.Find("Custom/MaskClipShader (SoftClip)");
            else ut.shader = Shader.Find("Custom/MaskClipShader (SoftClip)");

            if (ut.material == null) ut.material = new Material(ut.shader);

            ut.material.SetTexture("_AlphaTex", maskingTexture);
            ut.material.SetTexture("_MainTex", texture);
        }
        else
        {
            ut.shader = Shader.Find("Unlit/Transparent Colored");
        }
        profile.transform.localPosition = new Vector3(0, 0, 0);
        profile.transform.localScale = new Vector3(fProfileWidth, fProfileWidth, 0);
        ut.depth = imageDepth;

        m_ProfileImage = profile;
    }
}
