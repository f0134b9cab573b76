/*
 * Test-loads one ground, one character and one costume by polling in Update. Once the tables are
 * initialized it requests each resource a single time, the callbacks store what arrives, and
 * Update moves each async load forward as it finishes.
 */
using UnityEngine;

public class CDNLoadingTest : MonoBehaviour
{
	private bool m_bTableInit = false;
	private AssetBundleCreateRequest m_abcrGround = null;
	private AssetBundleRequest m_abrGround = null;
	private AssetBundleCreateRequest m_abcrCharacter = null;

	private byte[] m_costumeData = null;

	private Character m_character = null;

	void Update()
	{
		if(!m_bTableInit) {
			if(TableLoader.IsInitialized()) {
				ResourceManager.RequestResource_Ground(10001, GroundCallback);
				ResourceManager.RequestResource_Character(3000, CharacterCallback);
				ResourceManager.RequestResource_Clothes(12001, CostumeCallback);

				m_bTableInit = true;
			}
		}

		// The ground loads in two stages: a finished bundle request starts an async asset request,
		// and when that finishes both go to LoadGround and are cleared.
		if(m_abcrGround != null) {
			if(m_abrGround != null) {
				if(m_abrGround.isDone) {
					GroundLoader.LoadGround(m_abcrGround, m_abrGround);

					m_abcrGround = null;
					m_abrGround = null;
				}
			}
			else {
				if(m_abcrGround.isDone) {
					m_abrGround = GroundLoader.LoadGroundAsync(m_abcrGround);
				}
			}
		}

		if(m_abcrCharacter != null) {
			if(m_abcrCharacter.isDone) {
				m_character = CharacterLoader.LoadCharacter(m_abcrCharacter);

				m_abcrCharacter = null;
			}
		}

		// The costume data may arrive before or after the character. It is applied once both exist
		// and then cleared, so it is put on only once.
		if(m_character != null && m_costumeData != null) {
			m_character.PutOnCostume(12001, m_costumeData);

			m_costumeData = null;
		}
	}

	void GroundCallback(ResourceResponse response)
	{

		m_abcrGround = GroundLoader.LoadGroundRequest_Compressed(response.data);
	}

	void CharacterCallback(ResourceResponse response)
	{

		m_abcrCharacter = CharacterLoader.LoadCharacterRequest_Compressed(response.data);
	}

	void CostumeCallback(ResourceResponse response)
	{
		m_costumeData = response.data;
	}
}
