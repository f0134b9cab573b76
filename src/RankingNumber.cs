/*
 * Shows a rank as a row of digit sprites. SetRankNum clamps the rank to the number of sprite slots
 * and picks a sprite name prefix. It then places the digit sprites by digit count. Ranks below 4
 * use their own sprite set at the base position. Larger ranks shift right and down, with each
 * further digit placed to the left.
 */
using UnityEngine;

public class RankingNumber : MonoBehaviour {
    /// <summary>
    /// Base local position of the first digit sprite; every layout below is an offset from it.
    /// </summary>
    public Vector3 vRankNumFirstLocalPos;
    public UISprite[] Sprite_RankNums = new UISprite[3];

    private readonly string prefixSpriteNameRankUnder4 = "rn_0"; //4등미만은 44길이 텍스쳐에서 제대로 앞에서 읽어 자르지 못함. 앞에서는 한문자보고 다시 문자길이를 결정하는데, 중간부터 읽다보니 문자 길이 결정이 불확실
    private readonly string prefixSpriteNameRankUnder1000 = "rns_0";

	// Use this for initialization
	void Start ()
    {

	}

    /// <summary>
    /// The clamp caps the rank at 10^Length - 1, so with the default three slots a rank of 1500
    /// shows as 999. Ranks below 4, including zero or negative values, go to the first branch,
    /// which passes the unclamped rank. The branches for four or more digits index elements 3 to 5,
    /// so they run only when the array has been given that many slots.
    /// </summary>
    public void SetRankNum(int rank) //랭크 텍스쳐를 변경한다.
    {
        int rank_limit = Mathf.Min(rank, (int)Mathf.Pow(10, Sprite_RankNums.Length) - 1);

        if (rank_limit < 4)
        {
            NSUtils.SetSpriteNum(Sprite_RankNums, prefixSpriteNameRankUnder4, rank);
            Sprite_RankNums[0].transform.localPosition = vRankNumFirstLocalPos;
        }
        else if(rank_limit < 10)
        {
            NSUtils.SetSpriteNum(Sprite_RankNums, prefixSpriteNameRankUnder1000, rank_limit);
            // Single digits sit 7 units right and 8 down from the base. Each added digit shifts
            // the first sprite further right: 13, 23, 29, 39 and 45 units for two to six digits.
            Sprite_RankNums[0].transform.localPosition = vRankNumFirstLocalPos + new Vector3(7f, -8, 0);
        }
        else if(rank_limit < 100)
        {
            NSUtils.SetSpriteNum(Sprite_RankNums, prefixSpriteNameRankUnder1000, rank_limit);
            Sprite_RankNums[0].transform.localPosition = vRankNumFirstLocalPos + new Vector3(13f, -8, 0);
            // Element 1 sits 16 units left of element 0, so element 0 is the rightmost sprite. For
            // rank 57, element 0 is at base x + 13 and element 1 at base x - 3.
            Sprite_RankNums[1].transform.localPosition = Sprite_RankNums[0].transform.localPosition + new Vector3(-16f, 0, 0);
        }
        else if (rank_limit < 1000)
        {
            NSUtils.SetSpriteNum(Sprite_RankNums, prefixSpriteNameRankUnder1000, rank_limit);
            Sprite_RankNums[0].transform.localPosition = vRankNumFirstLocalPos + new Vector3(23f, -8, 0);
            Sprite_RankNums[1].transform.localPosition = Sprite_RankNums[0].transform.localPosition + new Vector3(-16f, 0, 0);
            Sprite_RankNums[2].transform.localPosition = Sprite_RankNums[1].transform.localPosition + new Vector3(-16f, 0, 0);
        }
        else if (rank_limit < 10000)
        {
            NSUtils.SetSpriteNum(Sprite_RankNums, prefixSpriteNameRankUnder1000, rank_limit);
            Sprite_RankNums[0].transform.localPosition = vRankNumFirstLocalPos + new Vector3(29f, -8, 0);
            Sprite_RankNums[1].transform.localPosition = Sprite_RankNums[0].transform.localPosition + new Vector3(-16f, 0, 0);
            Sprite_RankNums[2].transform.localPosition = Sprite_RankNums[1].transform.localPosition + new Vector3(-16f, 0, 0);
            Sprite_RankNums[3].transform.localPosition = Sprite_RankNums[2].transform.localPosition + new Vector3(-16f, 0, 0);
        }
        else if (rank_limit < 100000)
        {
            NSUtils.SetSpriteNum(Sprite_RankNums, prefixSpriteNameRankUnder1000, rank_limit);
            Sprite_RankNums[0].transform.localPosition = vRankNumFirstLocalPos + new Vector3(39f, -8, 0);
            Sprite_RankNums[1].transform.localPosition = Sprite_RankNums[0].transform.localPosition + new Vector3(-16f, 0, 0);
            Sprite_RankNums[2].transform.localPosition = Sprite_RankNums[1].transform.localPosition + new Vector3(-16f, 0, 0);
            Sprite_RankNums[3].transform.localPosition = Sprite_RankNums[2].transform.localPosition + new Vector3(-16f, 0, 0);
            Sprite_RankNums[4].transform.localPosition = Sprite_RankNums[3].transform.localPosition + new Vector3(-16f, 0, 0);
        }
        else if (rank_limit < 1000000)
        {
            NSUtils.SetSpriteNum(Sprite_RankNums, prefixSpriteNameRankUnder1000, rank_limit);
            Sprite_RankNums[0].transform.localPosition = vRankNumFirstLocalPos + new Vector3(45f, -8, 0);
            Sprite_RankNums[1].transform.localPosition = Sprite_RankNums[0].transform.localPosition + new Vector3(-16f, 0, 0);
            Sprite_RankNums[2].transform.localPosition = Sprite_RankNums[1].transform.localPosition + new Vector3(-16f, 0, 0);
            Sprite_RankNums[3].transform.localPosition = Sprite_RankNums[2].transform.localPosition + new Vector3(-16f, 0, 0);
            Sprite_RankNums[4].transform.localPosition = Sprite_RankNums[3].transform.localPosition + new Vector3(-16f, 0, 0);
            Sprite_RankNums[5].transform.localPosition = Sprite_RankNums[4].transform.localPosition + new Vector3(-16f, 0, 0);
        }
    }
}
