/*
 * Builds a short list of per-shot score awards and pops its rows onto the screen one after
 * another. Init reads a count for each score type from score_array and maps each nonzero type to a
 * display slot and a point value. It keeps the first entry that claims each slot and writes the
 * survivors into the label arrays in slot order. It then starts PlayingUIAnim, which reads
 * show_count, set by Init, to know how many rows of scoreObjList to animate. Init activates the
 * object before starting the coroutine, since Unity cannot start a coroutine on an inactive
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class InstantScoreList : MonoBehaviour
{
    /// <summary>
    /// Row objects animated by PlayingUIAnim. Row i pairs with scoreNames[i] and scorePoints[i].
    /// Slots run from 0 to 4, so at most five rows are filled, and each array needs at least as
    /// many entries as there are filled slots.
    /// </summary>
    public GameObject[] scoreObjList;

    public UILabel[] scoreNames;
    public UILabel[] scorePoints;

    /// <summary>
    /// Number of rows filled by the last Init; PlayingUIAnim sizes its per-row arrays from it.
    /// </summary>
    private int show_count = 0;

    public struct ScoreListState
    {
        public string name;
        public int point;
    }

    /// <summary>
    /// Keyed by display slot 0 to 4, with one entry per slot; the first entry added to a slot keeps
    /// it.
    /// </summary>
    Dictionary<int, ScoreListState> scoreResultList = new Dictionary<int, ScoreListState>();

    /// <summary>
    /// Indexed directly by the integer value of eGlobalScoreType, so the entries must stay in enum
    /// order. HOLE_IN reads holeInResults instead of this table.
    /// </summary>
    private readonly int[] scoreTypeResults = new int[] {
        0,      //eGlobalScoreType.HOLE_IN
        20,     //eGlobalScoreType.NICE_SHOT
        40,     //eGlobalScoreType.PERFECT_SHOT
      -10,     //eGlobalScoreType.OB,
        -10,     //eGlobalScoreType.WATER_HAZARD
        10,     //eGlobalScoreType.FAIRWAY
        10,     //eGlobalScoreType.GREEN
        10,     //eGlobalScoreType.APPROACH
        30,     //eGlobalScoreType.CHIP_IN
        20,     //eGlobalScoreType.LONG_PUTTING
            5,      //eGlobalScoreType.FIRST_HOLE_OUT
            20,     ////eGlobalScoreType.ONGREEN
    };

    /// <summary>
    /// Indexed by calcPar + 4, with calcPar capped at 4, so calcPar must be -4 or more; e.g. -3
    /// gives 250, and 0 or more gives 0, which Init then drops.
    /// </summary>
    private readonly int[] holeInResults = new int[]
    {
        650, 250, 160, 100, 0, 0, 0, 0, 0
    };

    /// <summary>
    /// score_array needs at least eGlobalScoreType.MAX entries. A nonzero entry marks a type as
    /// earned; beyond that, its value matters only for CHIP_IN, GREEN, ONGREEN and APPROACH, which
    /// are tested for being greater than zero.
    /// </summary>
    public void Init(int[] score_array, int calcPar, int ta)
    {
        gameObject.SetActive(true);

        // Every row starts hidden so the animation can reveal them one at a time.
        for (int loop = 0; loop < scoreObjList.Length; ++loop)
			scoreObjList [loop].SetActive(false);

        // Entries from an earlier Init would otherwise keep holding their slots, and a held slot
        // blocks any new entry for it.
        scoreResultList.Clear();

        for (int loop = 0; loop < (int)Shared.eGlobalScoreType.MAX; ++loop)
        {
            int list_place_idx = 0;

            if (score_array[loop] != 0)
            {
                ScoreListState scoreState = new ScoreListState();

                Shared.eGlobalScoreType scoreType = (Shared.eGlobalScoreType)loop;

                // Slots: 0 is hole-in; 1 is OB, water hazard or fairway; 2 and 3 are the
                // green-area types; 4 is nice or perfect shot. Types that share a slot compete,
                // and the one with the lowest enum value present wins. For example, with OB and
                // FAIRWAY both nonzero, only the one earlier in the enum is shown.
                switch (scoreType)
                {
                    case Shared.eGlobalScoreType.HOLE_IN:

                        scoreState.name = NSUtils.eScoreTypeToString((Shared.eGlobalScoreType)loop, calcPar, ta);

                        // calcPar of 5 is capped to 4 and gives index 8; calcPar of -4 gives index
                        // 0 and 650 points.
                        int par_calc = Mathf.Min(calcPar, 4) + 4;

                        scoreState.point = holeInResults[par_calc];

                        list_place_idx = 0;
                        break;

                    case Shared.eGlobalScoreType.OB:

                        scoreState.name = NSUtils.eScoreTypeToString((Shared.eGlobalScoreType)loop, -1, 0);
                        scoreState.point = scoreTypeResults[loop];
                        list_place_idx = 1;
                        break;

                    case Shared.eGlobalScoreType.WATER_HAZARD:

                        scoreState.name = NSUtils.eScoreTypeToString((Shared.eGlobalScoreType)loop, -1, 0);
                        scoreState.point = scoreTypeResults[loop];
                        list_place_idx = 1;
                        break;

                    case Shared.eGlobalScoreType.FAIRWAY:

                        scoreState.name = NSUtils.eScoreTypeToString((Shared.eGlobalScoreType)loop, -1, 0);
                        scoreState.point = scoreTypeResults[loop];
                        list_place_idx = 1;
                        break;

                    case Shared.eGlobalScoreType.GREEN:
                    case Shared.eGlobalScoreType.APPROACH:
                    case Shared.eGlobalScoreType.CHIP_IN:
                    case Shared.eGlobalScoreType.LONG_PUTTING:
                    case Shared.eGlobalScoreType.FIRST_HOLE_OUT:
                    case Shared.eGlobalScoreType.ONGREEN:

                        // When a chip-in was earned together with a green, on-green or approach
                        // award, each type in this group that is present is shown as CHIP_IN at
                        // slot 2 instead of itself. The first such entry takes slot 2, the later
                        // ones are dropped, and only one CHIP_IN row appears.
                        if (score_array[(int)Shared.eGlobalScoreType.CHIP_IN] > 0)
                            if (score_array[(int)Shared.eGlobalScoreType.GREEN] > 0 || score_array[(int)Shared.eGlobalScoreType.ONGREEN] > 0 || score_array[(int)Shared.eGlobalScoreType.APPROACH] > 0)
                            {
                                scoreState.name = NSUtils.eScoreTypeToString(Shared.eGlobalScoreType.CHIP_IN, -1, 0);
                                scoreState.point = scoreTypeResults[(int)Shared.eGlobalScoreType.CHIP_IN];
                                list_place_idx = 2;
                                break;
                            }

                        scoreState.name = NSUtils.eScoreTypeToString((Shared.eGlobalScoreType)loop, -1, 0);
                        scoreState.point = scoreTypeResults[loop];
                        // Without the chip-in combination, these types fill slot 2 first and then
                        // slot 3, in the order of their enum values. The first one reached takes
                        // slot 2 and the next one takes slot 3.
                        if (!scoreResultList.ContainsKey(2))
                        {
                            list_place_idx = 2;
                        }
                        else if (!scoreResultList.ContainsKey(3))
                        {
                            list_place_idx = 3;
                        }
                        break;

                    case Shared.eGlobalScoreType.NICE_SHOT:

                        scoreState.name = NSUtils.eScoreTypeToString((Shared.eGlobalScoreType)loop, -1, 0);
                        scoreState.point = scoreTypeResults[loop];

                        // Nice shot and perfect shot share slot 4, so only the one with the lower
                        // enum value is shown.
                        list_place_idx = 4;
                        break;

                    case Shared.eGlobalScoreType.PERFECT_SHOT:

                        scoreState.name = NSUtils.eScoreTypeToString((Shared.eGlobalScoreType)loop, -1, 0);
                        scoreState.point = scoreTypeResults[loop];

                        list_place_idx = 4;
                        break;
                }

                if (!scoreResultList.ContainsKey(list_place_idx))
                {
                    // A type that matches no case leaves name null and is skipped, as is any entry
                    // worth 0 points.
                    if (scoreState.name != null && scoreState.point != 0)
                        scoreResultList.Add(list_place_idx, scoreState);
                }
            }
        }

        // Slots may have gaps, so sorting them and indexing rows by position packs the rows
        // tightly: slots {0, 2, 4} go to rows 0, 1 and 2.
        List<int> places = scoreResultList.Keys.ToList();
        places.Sort();

        for (int loop = 0; loop < places.Count; ++loop)
        {
            int listKey = places[loop];
            scoreNames[loop].text = scoreResultList[listKey].name;
            // Points are shown as plain integers, and negative values keep their minus sign.
            scorePoints[loop].text = scoreResultList[listKey].point + "";
        }

        show_count = places.Count;
        StartCoroutine(PlayingUIAnim());
    }

    /// <summary>
    /// Maps a score type to a sprite name. For HOLE_IN, my_par of 1 always gives hs_01. Otherwise
    /// the difference my_par - map_par picks the sprite: -3 or less gives hs_02, each step up moves
    /// one sprite further to hs_09 at 4, and anything above 4 gives hs_10. For example, my_par 3 on
    /// map_par 5 gives -2 and hs_03. Types without a case return an empty string.
    /// </summary>
    private string eScoreTypeToSpriteName(Shared.eGlobalScoreType score_type, int my_par, int map_par)
    {
        switch (score_type)
        {
            case Shared.eGlobalScoreType.HOLE_IN:

                if (my_par == 1)
                    return "hs_01";

                if (my_par - map_par <= -3)
                    return "hs_02";
                if (my_par - map_par <= -2)
                    return "hs_03";
                if (my_par - map_par <= -1)
                    return "hs_04";
                if (my_par - map_par <= 0)
                    return "hs_05";
                if (my_par - map_par <= 1)
                    return "hs_06";
                if (my_par - map_par <= 2)
                    return "hs_07";
                if (my_par - map_par <= 3)
                    return "hs_08";
                if (my_par - map_par <= 4)
                    return "hs_09";
                return "hs_10";

            case Shared.eGlobalScoreType.NICE_SHOT:

                return "nice_shot";

            case Shared.eGlobalScoreType.PERFECT_SHOT:

                return "perfect-shot";

            case Shared.eGlobalScoreType.OB:

                return "ob";

            case Shared.eGlobalScoreType.WATER_HAZARD:

                return "water_hazard";

            case Shared.eGlobalScoreType.FAIRWAY:

                return "fairway";

            case Shared.eGlobalScoreType.GREEN:

                return "green";
            default:

                return string.Empty;
        }
    }

    /// <summary>
    /// Runs each row through its own stage counter in level: 0 wait, 1 grow, 2 hold, 3 shrink, 4
    /// shake, 5 done. All rows advance in the same frame loop, and the coroutine ends once every
    /// row reaches 5. With show_count of 0 it ends on the first pass.
    /// </summary>
    IEnumerator PlayingUIAnim()
    {
        float time_limit_1 = 0.4f;
        float time_limit_2 = 0.3f;
        float time_limit_3 = 0.03f;
        float time_limit_4 = 0.5f;
        float time_interval = 0.1f;

        int[] level = new int[show_count];
        float[] elapsed = new float[show_count];

        Vector3[] position = new Vector3[show_count];

        for (int j = 0; j < show_count; ++j)
        {
            level[j] = 0;
            elapsed[j] = 0f;
        }

        while (true)
        {
            bool bStop = true;
            for (int j = 0; j < show_count; ++j)
            {
                if (level[j] < 5)
                {
                    bStop = false;
                    break;
                }
            }

            if (bStop == true)
                break;

            for (int j = 0; j < show_count; ++j)
            {
                if (level[j] == 0)
                {
                    elapsed[j] += Time.deltaTime;

                    // Staggers the rows by 0.1 s each: row 0 appears on its first frame, and row 3
                    // appears after 0.3 s.
                    if (elapsed[j] > j * time_interval)
                    {
                        scoreObjList[j].SetActive(true);
                        SoundManager.PlayEffectSound(eEffectSound.INSTANT_SCORE_LIST_SHOW, 0.0f);
                        elapsed[j] = 0f;
                        ++level[j];
                    }
                }
                else if (level[j] == 1)
                {
                    elapsed[j] += Time.deltaTime;
                    // Sine ease from 0 up to 1.5 over 0.4 s, overshooting the final size of 1. At
                    // 0.2 s the scale is sin(pi/4) * 1.5, about 1.06.
                    float scale_value = Mathf.Sin(Mathf.Clamp01(elapsed[j] / time_limit_1) * Mathf.PI * 0.5f) * 1.5f;
                    scoreObjList[j].transform.localScale = new Vector3(scale_value, scale_value, scale_value);

                    if (elapsed[j] > time_limit_1)
                    {
                        elapsed[j] = 0f;
                        ++level[j];
                    }
                }
                else if (level[j] == 2)
                {
                    elapsed[j] += Time.deltaTime;

                    if (elapsed[j] > time_limit_2)
                    {
                        // The position is captured just before shaking so that level 4 can offset
                        // from it and then restore it exactly.
                        position[j] = scoreObjList[j].transform.localPosition;

                        elapsed[j] = 0f;
                        ++level[j];
                    }
                }
                else if (level[j] == 3)
                {
                    elapsed[j] += Time.deltaTime;
                    // Settles the scale from 1.5 down to 1 over 0.03 s, usually within a frame or
                    // two.
                    float scale_value = 1.5f - Mathf.Clamp01(elapsed[j] / time_limit_3) * 0.5f;
                    scoreObjList[j].transform.localScale = new Vector3(scale_value, scale_value, scale_value);

                    if (elapsed[j] > time_limit_3)
                    {
                        scoreObjList[j].transform.localScale = new Vector3(1f, 1f, 1f);

                        elapsed[j] = 0f;
                        ++level[j];
                    }
                }
                else if (level[j] == 4)
                {
                    elapsed[j] += Time.deltaTime;
                    // The shake amplitude falls linearly from 5 to 0 over 0.5 s, for example 2.5
                    // units at 0.25 s. The position is reset to the captured one on the frame the
                    // stage ends.
                    float ampli = 5 * (1 - elapsed[j] / time_limit_4);
                    scoreObjList[j].transform.localPosition = position[j] + new Vector3(Random.Range(-ampli, ampli), Random.Range(-ampli, ampli), 0f);

                    if (elapsed[j] > time_limit_4)
                    {
                        scoreObjList[j].transform.localPosition = position[j];
                        elapsed[j] = 0f;
                        ++level[j];
                    }
                }
            }
            yield return null;
        }
    }

}
