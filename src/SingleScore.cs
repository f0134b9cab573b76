/*
 * Score label that hides itself outside the modes it belongs to and prints scores with a thousands
 * separator.
 */
using UnityEngine;
using Shared;

public class SingleScore : MonoBehaviour {
    public UILabel score;

    public bool isTotal;

    /// <summary>
    /// A per-hole score stays visible in amateur and pro modes and a total score only in pro mode;
    /// in pro mode its active state is left unchanged.
    /// </summary>
    public void Init() {
        if (isTotal == false) {
            if (CommonDataCenter.GameMode == eGameMode.AmaModeGame
                || CommonDataCenter.GameMode == eGameMode.ProModeGame) {
                this.gameObject.SetActive(true);
            } else {
                this.gameObject.SetActive(false);
            }
        } else {
            if (CommonDataCenter.GameMode == eGameMode.ProModeGame){
            } else {
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Pads the last three digits with zeros after the comma: 12005 gives "12,005" and 1050 gives
    /// "1,050"; values under 1000 print as they are.
    /// </summary>
    public void UpdateScore(int i) {
        if (i < 1000) {
            score.text = i.ToString();
        }else {
            score.text = (i / 1000).ToString() + ",";
            if((i % 1000) == (i % 100)) {
                score.text += "0";
                if((i % 1000) == (i % 10)) {
                    score.text += "0";
                }
            }
            score.text += (i % 1000).ToString();

        }
    }

}
