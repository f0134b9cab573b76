/*
 * Switches the effect objects of a card-pack slot. ResetEffect turns all of them off, and each Set
 * method turns on or assigns a single effect by grade or attribute. The Set methods never turn
 * other effects off, so callers must reset first.
 */
using Shared;
using UnityEngine;

public class Slot_CardPackEffect : MonoBehaviour
{
    public GameObject[] Effect_CardBack;

    public GameObject[] Effect_CardOpen;
    public GameObject[] Effect_Pattern;

    public HoverEffectOnMobile Hover_EF;

    public void ResetEffect()
    {
        for (int i = 0; i < Effect_CardBack.Length; i++)
        {
            if (Effect_CardBack[i] != null)
                Effect_CardBack[i].SetActive(false);
        }

        for (int i = 0; i < Effect_CardOpen.Length; i++)
        {
            Effect_CardOpen[i].SetActive(false);
        }

        for (int i = 0; i < Effect_Pattern.Length; i++)
        {
            Effect_Pattern[i].SetActive(false);
        }
    }

    public void SetCardBackEffect(int grade)
    {
        for (int i = 0; i < Effect_CardBack.Length; i++)
        {
            // Only assigns the object to the hover component without activating it; a grade
            // outside the array leaves the previous hover effect in place.
            if (i == grade)
                Hover_EF.Effect = Effect_CardBack[i];
        }
    }

    public void SetCardOpenEffect(int grade)
    {
        // Out-of-range grades use the nearest end: with four entries, 5 becomes 3 and -2 becomes
        // 0.
        grade = Mathf.Clamp(grade, 0, Effect_CardOpen.Length - 1);

        for (int i = 0; i < Effect_CardOpen.Length; i++)
        {
            if( i == grade)
                Effect_CardOpen[i].SetActive(true);
        }
    }

    public void SetPatternEffect(int attribute)
    {
        eFieldTheme attr = (eFieldTheme)attribute;

        switch (attr)
        {
            // NONE, FUNNY_FACTORY and unlisted attributes show no pattern. The others map to fixed
            // Effect_Pattern slots, so that array needs at least five entries.
            case eFieldTheme.NONE:
                break;
            case eFieldTheme.ROMANTIC_ISLAND:
                Effect_Pattern[3].SetActive(true);
                break;
            case eFieldTheme.BURNING_DESERT:
                Effect_Pattern[1].SetActive(true);
                break;
            case eFieldTheme.SNOW_VILLAGE:
                Effect_Pattern[2].SetActive(true);
                break;
            case eFieldTheme.SWEET_TOWN:
                Effect_Pattern[4].SetActive(true);
                break;
            case eFieldTheme.CHILLY_CEMETERY:
                Effect_Pattern[0].SetActive(true);
                break;
            case eFieldTheme.FUNNY_FACTORY:
                break;
            default:
                break;
        }
    }
}
