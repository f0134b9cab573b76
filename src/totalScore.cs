/*
 * Counts up a total score on a row of digit sprites and then shows the final value. playScore
 * resets the counter and enters the scoring state. In that state, Update settles one digit per
 * interval, from the rightmost slot leftward, showing random digits before each one lands. When no
 * digits remain, Update draws the full number and sends OnEndTotalScoreEvent to the parent.
 * endScore skips straight to the final number without sending that message.
 */
using UnityEngine;

public class totalScore : MonoBehaviour { 
    public UISprite[] Img_TotalScore;
    public UISprite Img_TotalScore_Comma;

    private int ScoreAll;
    private bool IsActivated;
    private int State;
    // 0 none
    // 1 scoring
    // 2 end

    private bool isPlayScoreSound;
    private bool isPVPScore = false;

    public int total_index = 4;
    public int total_indexMAX = 4;
    private float total_cool = 0.5f;
    private float total_cur_time = 0.2f;

    void Start()
    {

    }

    /// <summary>
    /// Returns true in states 0 and 1, which includes the time before playScore is first called.
    /// </summary>
    public bool IsPlaying()
    {
        if (State == 2)
            return false;
        return true;
    }

    /// <summary>
    /// total_index and total_cur_time are reset here, so every count starts from the last slot.
    /// </summary>
    public void playScore(int score, bool is_pvp_score = false)
    {
        for (int i = 0; i < Img_TotalScore.Length; i++)
            Img_TotalScore[i].gameObject.SetActive(false);
        Img_TotalScore_Comma.gameObject.SetActive(false);

        ScoreAll = score;
        total_indexMAX = Img_TotalScore.Length - 1;
        total_index = total_indexMAX;
        // The first digit shuffles for 0.2 s; later digits shuffle for total_cool, which is 0.5 s.
        total_cur_time = 0.2f;
        isPVPScore = is_pvp_score;
        IsActivated = true;
        State = 1;
    }

    public void endScore()
    {
        IsActivated = false;
        State = 2;
        PresentScoreImg(ScoreAll);
    }

    void Update()
    {
        if (!IsActivated)
            return;

        if (State == 1)
        {
            if (isPlayScoreSound == false)
            {
                isPlayScoreSound = true;
            }
            my_PresentScoreImg(ScoreAll);

            // scoring end end condition
            if (total_index < 0 || (int)(ScoreAll / Mathf.Pow(10, total_indexMAX - total_index)) == 0)
            {
                State = 2;
            }
        }
        else if (State == 2)
        {
            PresentScoreImg(ScoreAll);

            if (isPlayScoreSound == true)
            {
                isPlayScoreSound = false;
            }

            IsActivated = false;
            // Requires a parent transform; a receiver for the message is optional.
            transform.parent.SendMessage("OnEndTotalScoreEvent", SendMessageOptions.DontRequireReceiver);
        }
    }

    void my_PresentScoreImg(int score)
    {
        if (score < 0)
            score = 0;
        // Scores are kept to six digits: 1234567 is shown as 234567.
        if (score >= 1000000)
            score %= 1000000;

        // visible is the score with the already-settled low digits removed. For example, with 5
        // slots, 12345 at slot 2 gives 123, whose last digit 3 belongs in this slot.
        int visible = (int)(score / Mathf.Pow(10, total_indexMAX - total_index));

        if (visible == 0)
        {
            // score 이하 자리수들은 Off.
            Img_TotalScore[total_index].gameObject.SetActive(false);
        }
        else
        {
            //등장한 숫자는 0.2초동안 랜덤하게 뿌려주고, 0.5 간격으로 숫자를 대입시킨다.
            Img_TotalScore[total_index].gameObject.SetActive(true);

            if (total_cur_time > 0.0f)
            {
                if (isPVPScore == true)
                    Img_TotalScore[total_index].spriteName = "tns_0" + Random.Range(0, 9);
                else
                    Img_TotalScore[total_index].spriteName = "tn_0" + Random.Range(0, 9);
                Img_TotalScore[total_index].MakePixelPerfect();
                total_cur_time -= Time.deltaTime;
            }
            else
            {
                if (isPVPScore == true)
                    Img_TotalScore[total_index].spriteName = "tns_0" + visible % 10;
                else
                    Img_TotalScore[total_index].spriteName = "tn_0" + visible % 10;
                Img_TotalScore[total_index].MakePixelPerfect();
                total_cur_time = total_cool;
                if (total_index >= 0)
                    total_index -= 1;
            }
        }

        if (total_index <= 1)
        {
            Img_TotalScore_Comma.gameObject.SetActive(true);
        }
        else if (total_index > 1)
        {
            Img_TotalScore_Comma.gameObject.SetActive(false);
        }
    }

    void PresentScoreImg(int score)
    {
        if (score < 0)
            score = 0;
        if (score >= 1000000)
            score %= 1000000;

        int temp = score;

        for (int i = Img_TotalScore.Length - 1; i >= 0; i--)
        {
            // score 이하 자리수들은 Off.
            if (temp <= 0 && i<5)
            {
                Img_TotalScore[i].gameObject.SetActive(false);
            }
            else
            {
                Img_TotalScore[i].gameObject.SetActive(true);
                if (isPVPScore == true)
                    Img_TotalScore[i].spriteName = "tns_0" + temp % 10;
                else
                    Img_TotalScore[i].spriteName = "tn_0" + temp % 10;
                Img_TotalScore[i].MakePixelPerfect();
            }
            temp /= 10;

        }

        // The comma appears for four or more digits, so it shows for 1000 but not for 999.
        if (score >= 1000)
            Img_TotalScore_Comma.gameObject.SetActive(true);
        else
            Img_TotalScore_Comma.gameObject.SetActive(false);

    }

}
