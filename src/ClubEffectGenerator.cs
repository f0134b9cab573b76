/*
 * Finds club and trail effect objects whose name appears inside a club name; array order decides
 * among several matches, and null means no match.
 */
using UnityEngine;

public class ClubEffectGenerator : MonoBehaviour {

    public GameObject[] clubList;
    public GameObject[] clubTrailList;

	void Start () {
	
	}

    public GameObject GetEffectObject(string club_name)
    {
        for (int i = 0; i < clubList.Length; i++)
        {
            if (club_name.Contains(clubList[i].name))
                return clubList[i];
        }

        return null;
    }

    public GameObject GetTrailEffectObject(string club_name)
    {
        for (int i = 0; i < clubTrailList.Length; i++)
        {
            // Drops the trail object's last six name characters before matching; shorter names
            // throw.
            if (club_name.Contains(clubTrailList[i].name.Substring(0, clubTrailList[i].name.Length - 6)))
                return clubTrailList[i];
        }

        return null;
    }

}
