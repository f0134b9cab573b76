/*
 * Requests a character model and its costume pieces from ResourceManager and reports when all of
 * them have loaded. Load records the character and each costume index in a check list and issues
 * the requests. The download callbacks turn responses into loading requests, store them in
 * dictionaries shared by all instances and mark indices done. OnUpdate, polled by the caller,
 * advances every request, deactivates finished objects and returns true once nothing is pending.
 * DestroyObjects or ReleaseObjects then tears down everything loaded, and ReleaseObjects also
 * unloads asset bundles.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class FriendlyMatch_ResourceLoader {
	enum eLoadState
	{
		Nothing,
		Start,
		End
	}

	/// <summary>
	/// Nothing means no download has arrived since the last completed load, so OnUpdate does no
	/// work; the callbacks move it out of Nothing.
	/// </summary>
	eLoadState loadState;
	bool isLoadCheck;
    bool isLoadProcessEnd;
	int character_index;
	/// <summary>
	/// One slot per equip type, indexed by the eEquipType value cast to int; 15 is also the loop
	/// bound in Load.
	/// </summary>
	int[] costume_index_list = new int[15];

    /// <summary>
    /// Static, so every loader instance shares these entries, and any DestroyObjects or
    /// ReleaseObjects call clears them for all.
    /// </summary>
    public static Dictionary<int, CharacterLoadingRequest> m_dic_character = new Dictionary<int,CharacterLoadingRequest>();
    public static Dictionary<int, CostumeLoadingRequest> m_dic_costume = new Dictionary<int,CostumeLoadingRequest>();

    /// <summary>
    /// Maps each requested resource index to whether its download has been seen; OnUpdate waits
    /// until every value is true.
    /// </summary>
    Dictionary<int, bool> m_dic_check_list = new Dictionary<int, bool>();


	public void Load(CharacterInstance ci)
	{
		isLoadCheck = false;
        isLoadProcessEnd = false;
		character_index = ci.character.index;
		ResourceManager.RequestResource_Character(character_index, CharacterDownloaded, 1);

		// A new index starts as pending, while an index already in the list is marked done at
		// once, so repeating a Load does not wait on it again.
		if (!m_dic_check_list.ContainsKey(character_index)) {
			m_dic_check_list.Add (character_index, false);
		} else {
			m_dic_check_list [character_index] = true;
		}

		costume_index_list[(int)eEquipType.CLOTH_UP] = ci.cloth_up.index;
		costume_index_list[(int)eEquipType.CLOTH_DOWN] = ci.cloth_down.index;
		costume_index_list[(int)eEquipType.HAND] = ci.hand.index;
		costume_index_list[(int)eEquipType.FOOT] = ci.foot.index;
		costume_index_list[(int)eEquipType.FACE] = ci.face.index;
		costume_index_list[(int)eEquipType.HEAD] = ci.head.index;
		costume_index_list[(int)eEquipType.SKIN] = ci.skin.index;
		costume_index_list[(int)eEquipType.BODY] = ci.body.index;

		Dictionary<eEquipType, CharacterDefaultEquipItem> characterDefaultEquipItemData = ThreadSafeSingleton<CharacterDefaultEquipItemTable>.Instance.GetEquipTable(character_index);

		// With no default-equipment table the method returns before requesting any costume, so
		// only the character is tracked.
		if (characterDefaultEquipItemData == null) {
			return;
		}

		for (int i = 0;i < 15; i++) {
			// Empty slots (zero or negative) of the six clothing and accessory types take the
			// character's default item; SKIN, BODY and the other slots stay as given.
			if (costume_index_list [i] <= 0) {
				eEquipType equipType = (eEquipType)i;
				switch (equipType) {
				case eEquipType.CLOTH_UP:
				case eEquipType.CLOTH_DOWN:
				case eEquipType.HAND:
				case eEquipType.FOOT:
				case eEquipType.HEAD:
				case eEquipType.FACE:
					// A one-piece (CLOTH) replaces the upper and lower clothes, so no default top or bottom
					// is filled in when a one-piece is present.
					if ((equipType == eEquipType.CLOTH_UP || equipType == eEquipType.CLOTH_DOWN) && costume_index_list [(int)eEquipType.CLOTH] > 0) {
						break;
					}
					costume_index_list [i] = characterDefaultEquipItemData [equipType].itemIndex;
					break;
				}
			}

			// Each slot index is classified: CLUBSET beauty items are requested unless they are
			// SKIN or BODY, and EQUIP items are requested as clothes.
			IndexSystem.eIndexType eit = IndexSystem.GetType (costume_index_list [i]);								//-- eit : index type
			if (eit == IndexSystem.eIndexType.CLUBSET) {
				eEquipType eet = IndexSystem.GetBeautyType (costume_index_list [i]);
				if (eet != eEquipType.SKIN && eet != eEquipType.BODY) {
					ResourceManager.RequestResource_Beauty (costume_index_list [i], CostumeDownloaded, 1);
					if (!m_dic_check_list.ContainsKey (costume_index_list [i])) {
						m_dic_check_list.Add (costume_index_list [i], false);
					} else {
						m_dic_check_list [costume_index_list [i]] = true;
					}
				}
			} else if(eit == IndexSystem.eIndexType.EQUIP) {
				eEquipType eet = IndexSystem.GetCostumeType(costume_index_list [i]);
				if (eet == eEquipType.CLOTH_DOWN) {
					if (costume_index_list [(int)eEquipType.CLOTH] <= 0) {
						ResourceManager.RequestResource_Clothes (costume_index_list [i], CostumeDownloaded, 1);
					} else {
						// Zeroing the slot keeps this piece out of the check list, so a one-piece
						// does not wait on clothes it hides.
						costume_index_list [i] = 0;
					}
				}
				else if (eet == eEquipType.CLOTH_UP) {
					if (costume_index_list [(int)eEquipType.CLOTH] <= 0) {
						ResourceManager.RequestResource_Clothes (costume_index_list [i], CostumeDownloaded, 1);
					} else {
						costume_index_list [i] = 0;
					}
				}else {
					ResourceManager.RequestResource_Clothes (costume_index_list [i], CostumeDownloaded, 1);
				}

				if (costume_index_list [i] != 0) {
					if (!m_dic_check_list.ContainsKey (costume_index_list [i])) {
						m_dic_check_list.Add (costume_index_list [i], false);
					} else {
						m_dic_check_list [costume_index_list [i]] = true;
					}
				}
			}
		}
	}

	public bool OnUpdate()
	{
		// Returns true only on the call where every request is ready and every checked index is
		// done, then resets to Nothing, so later calls return false until a new download arrives.
		if (loadState == eLoadState.Nothing) {
			return false;
		}
		
		// Assume finished; any pending request or unchecked index below sets it back to Start.
		loadState = eLoadState.End;

		foreach (KeyValuePair< int,CharacterLoadingRequest > iter in m_dic_character)
		{
			CharacterLoadingRequest elance = iter.Value;
			elance.Update();
			
			if (!elance.IsReadyToWork())
			{
				loadState = eLoadState.Start;
				continue;
			}else{
				// Loaded objects are kept inactive, and this runs again on every poll for each
				// ready request.
				elance.character.gameObject.SetActive (false);
			}
		}

		foreach (KeyValuePair< int,CostumeLoadingRequest > iter in m_dic_costume)
		{
			CostumeLoadingRequest elance = iter.Value;
			elance.update();
			
			if (!elance.IsReadyToWork())
			{
                loadState = eLoadState.Start;
				continue;
			}else{
                elance.costumeGameObject.SetActive(false);
			}
		}

		foreach (KeyValuePair< int,bool > iter in m_dic_check_list)
		{
			bool isDone = iter.Value;
			
			if (!isDone)
			{
				loadState = eLoadState.Start;
				break;
			}
		}

		if(loadState == eLoadState.End)
        {
			loadState = eLoadState.Nothing;
            return true;
        }
		return false;
	}

	public void DestroyObjects()
	{
        foreach (KeyValuePair<int, CharacterLoadingRequest> iter in m_dic_character)
        {
            CharacterLoadingRequest elance = iter.Value;
            elance.Destroy();
        }

        foreach (KeyValuePair<int, CostumeLoadingRequest> iter in m_dic_costume)
        {
            CostumeLoadingRequest elance = iter.Value;
            elance.Destroy();
        }

        m_dic_character.Clear();
        m_dic_costume.Clear();
		m_dic_check_list.Clear ();
    }

    public void ReleaseObjects()
    {
        foreach (KeyValuePair<int, CharacterLoadingRequest> iter in m_dic_character)
        {
			CharacterLoadingRequest elance = iter.Value;
			// Unload(true) also destroys objects loaded from the bundle; the GC.Collect and
			// UnloadUnusedAssets calls afterwards free what is left unreferenced.
			if(elance.abcr != null && elance.abcr.assetBundle != null)
			    elance.abcr.assetBundle.Unload(true);
            elance.Destroy();
        }

        foreach (KeyValuePair<int, CostumeLoadingRequest> iter in m_dic_costume)
        {
			CostumeLoadingRequest elance = iter.Value;
			if(elance.abcr != null && elance.abcr.assetBundle != null)
			    elance.abcr.assetBundle.Unload(true);
            elance.Destroy();
        }

        m_dic_character.Clear();
        m_dic_costume.Clear();
		m_dic_check_list.Clear ();

		System.GC.Collect ();
		Resources.UnloadUnusedAssets ();
    }

	void CharacterDownloaded(ResourceResponse response)
	{
        // Only the first response for an index creates a loading request; a repeat response just
        // marks the index done and sets End, which is not Nothing, so OnUpdate still runs its
        // checks.
        if (!m_dic_character.ContainsKey(response.index))
        {
            m_dic_character.Add(response.index, new CharacterLoadingRequest(CharacterLoader.LoadCharacterRequest_Compressed(response.data), false));
            loadState = eLoadState.Start;

            if (m_dic_check_list.ContainsKey(response.index))
                m_dic_check_list[response.index] = true;
        }
        else
        {
            if (m_dic_check_list.ContainsKey(response.index))
                m_dic_check_list[response.index] = true;
            loadState = eLoadState.End;
        }
    }

	void CostumeDownloaded(ResourceResponse response)
	{
        if (!m_dic_costume.ContainsKey(response.index))
        {
            m_dic_costume.Add(response.index, CostumeLoader.LoadCostumeRequest_Compressed(response.data, false));
            loadState = eLoadState.Start;

            if (m_dic_check_list.ContainsKey(response.index))
                m_dic_check_list[response.index] = true;
        }
        else
        {
            if (m_dic_check_list.ContainsKey(response.index))
                m_dic_check_list[response.index] = true;
            loadState = eLoadState.End;
        }
    }
}
