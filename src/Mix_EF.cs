/*
 * Holds inspector-assigned textures, two club objects, four mixture slot objects and a mixed-club
 * object. Its only behavior is OnBtn_Close, which hides the panel by deactivating its own
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class Mix_EF : MonoBehaviour 
{
    public Texture[] Textures;                 
    public GameObject Club;                 
    public GameObject Club_W;

    readonly string strFormatTextureNameWhite = "{0:G}_w";

    public GameObject[] MixtureSlot = new GameObject[4];
    public GameObject Club_Mixed;

	// Use this for initialization
	void Start()
	{
	}

    public void Initialize(BaseClubProduction product_info, Dictionary<string, Texture2D> m_TextureDic)
	{
	}

	public void OnBtn_Close()
	{
		this.gameObject.SetActive(false);
	}

}
