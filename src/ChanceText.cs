/*
 * Shows one of three chance labels for the current hole, picked by Init from the map's par minus
 * the current shot number, and hides the whole object once Update has counted ViewTime seconds.
 * Nothing shows until Init is called, and Update's timer only runs while the object is active.
 */
using UnityEngine;

public class ChanceText : MonoBehaviour
{
    // 찬스 텍스트 표시용 게임오브젝트
    public GameObject chance_albatross;
    public GameObject chance_eagle;
    public GameObject chance_birdie;

    public float ViewTime = 1.0f;

    private float startDeltaTime = 0;

    private enum eChanceType
    {
        none = 0,
        albatross,
        eagle,
        birdie,
    }

    private bool isEffectStart = false;

    public void Init()
    {
        int par = CommonDataCenter.Provider.CurrentMapInfo().par;
        int shot = GameManager.shot_number;

        // Returns before changing anything, so on shot 1 or in a putting mission the object keeps
        // whatever visibility it already had.
        if( shot <= 1 || StageModeProcessor.IsPuttingMission() )
            return;

        // Par 5 on shot 2 gives 3, the albatross label; par 4 on shot 3 gives 1, birdie; any other
        // gap hides the object.
        if( par - shot == 3 )
        {
            setChanceText( eChanceType.albatross );
        }
        else if( par - shot == 2 )
        {
            setChanceText( eChanceType.eagle );
        }
        else if( par - shot == 1 )
        {
            setChanceText( eChanceType.birdie );
        }
        else
        {
            setNoChance();
        }
    }

    private void setChanceText( eChanceType type )
    {
        isEffectStart = true;
        startDeltaTime = 0;

        NGUITools.SetActive( chance_albatross, type == eChanceType.albatross );
        NGUITools.SetActive( chance_eagle, type == eChanceType.eagle );
        NGUITools.SetActive( chance_birdie, type == eChanceType.birdie );

        NGUITools.SetActive( this.gameObject, type != eChanceType.none );
    }

    public void setNoChance()
    {
        isEffectStart = false;
        setChanceText( eChanceType.none );
    }

    void Start()
    {
    }

    void Update()
    {
        if( isEffectStart )
        {
            startDeltaTime += Time.deltaTime;

            if( startDeltaTime > ViewTime )
            {
                isEffectStart = false;
                NGUITools.SetActive( this.gameObject, false );
            }
        }
    }
}
