/*
 * Rolls a strip of card objects leftward and stops with the chosen card centred. Initialize fills
 * a window of up to four cards and records the peeked card, and SetCallback names a GameObject and
 * a message. StartAnimation either shows the result at once or arms the state that Update advances
 * each frame through rising, falling and final-approach velocity phases. On stopping, the matching
 * stat effect is shown, other cards are hidden and the message is sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardLottoSlot : MonoBehaviour {

    const int CARD_WIDTH = 101;
    const int CARD_HEIGHT = 88;

    const float MAX_VELOCITY = 800f;
    const float INIT_VELOCITY = 100f;
    const float MIN_VELOCITY = 100f;
    const float LAST_VELOCITY = 50f;

    const float defaultIncAcceleTime = 1f;
    const float defaultDecAcceleTime = 2f;
    const float defaultLastAccelTime = 0.5f;

    public GameObject[] effect_ChangeStat;

    int selectedCardIdx;
    float totalSlotWidth;

    bool isNeedAnimation = false;
    bool isNeedIncreaseVelocity = true;
    bool isFinishAccelerate = false;

    float animVelocity = 0f;
    float animAccelerate = 0f;
    float animTime = 0f;
    
    float incAcceleTime = defaultIncAcceleTime;
    float decAcceleTime = defaultDecAcceleTime;
    float lastAccelTime = defaultLastAccelTime;

    GameObject parent;
    string animFinishCallback;

    int cardRange = 0;

    Dictionary<int, GameObject> DIc_CardObj = new Dictionary<int, GameObject>();

    public UIAtlas m_CardLottoAtlas;

    void Start()
    {

    }

    void Update()
    {
        if (isNeedAnimation == true)
        {
            

            if (isFinishAccelerate)
            {
                // The final phase ends once the chosen card is within 5 units of the centre, where
                // it is then snapped to (0, 0, -1).
                if (DIc_CardObj[selectedCardIdx].transform.localPosition.x <= 5f)
                {
                    SoundManager.PlayEffectSound(eEffectSound.LOTTO_RESULT, 0f);
                    
                    int cEF = effect_ChangeStat.Length;

                    if (selectedCardIdx > 0 && selectedCardIdx % cEF < cEF)
                    {
                        int idx = 0;

                        // Maps the card index to an effect slot as (index - 1) mod count: with
                        // four effects, card 5 uses slot 0 and card 4 uses slot 3.
                        if (selectedCardIdx % cEF == 0) 
                        {
                            idx = cEF - 1;
                        }
                        else 
                        {
                            idx = (selectedCardIdx % cEF) - 1; 
                        }

                        effect_ChangeStat[idx].gameObject.SetActive(true);
                    }

                    isNeedAnimation = false;
                    DIc_CardObj[selectedCardIdx].transform.localPosition = new Vector3(0f, 0f, -1f);

                    foreach (KeyValuePair<int, GameObject> card in DIc_CardObj)
                    {
                        GameObject grid = card.Value;
                        if (card.Key != selectedCardIdx)
                        {
                            grid.gameObject.SetActive(false);
                        }
                    }

                    if (parent != null)
                    {
                        parent.SendMessage(animFinishCallback);
                    }
                    return;
                }
            }

            float deltaTime = Time.deltaTime;
            float dX = animVelocity * deltaTime;
            animTime += deltaTime;

            foreach (KeyValuePair<int, GameObject> card in DIc_CardObj)
            {
                GameObject grid = card.Value;

                MoveObjectToLeft(grid, dX);
                // A card that passes x = -121 moves right by the strip width, at least 242; with
                // five cards that is 505.
                if (grid.transform.localPosition.x <= -121f)
                {
                    MoveObjectToLeft(grid , Mathf.Min(-totalSlotWidth, -242f));
                    SoundManager.PlayEffectSound(eEffectSound.LOTTO_ROLLING, 0f);
                }
            }

            // At top speed the roll switches to a deceleration that would reach MIN_VELOCITY in
            // decAcceleTime, e.g. (100 - 800) / 2 = -350 per second.
            if (animVelocity >= MAX_VELOCITY)
            {
                isNeedIncreaseVelocity = false;
                animAccelerate = (MIN_VELOCITY - animVelocity) / decAcceleTime;
            }

            if (isFinishAccelerate == false &&
                isNeedIncreaseVelocity == false &&
                animVelocity <= MIN_VELOCITY)
            {
                // The last slow-down starts only when the chosen card is 66 to 100 units right of
                // centre; until then the roll keeps circling near MIN_VELOCITY.
                if (DIc_CardObj[selectedCardIdx].transform.localPosition.x >= 66 && DIc_CardObj[selectedCardIdx].transform.localPosition.x <= 100f)
                {
                    isFinishAccelerate = true;
                    // For x = 80, velocity 100 and lastAccelTime 0.5 this gives -2 * (80 - 50) /
                    // 0.25 = -240, slowing the roll toward LAST_VELOCITY.
                    animAccelerate = -2 * ((DIc_CardObj[selectedCardIdx].transform.localPosition.x - (animVelocity * lastAccelTime)) / (lastAccelTime * lastAccelTime));
                }
            }

            // 카드 상자가 가운데 카드의 위치에 왔거나.
            if (isNeedIncreaseVelocity ||
                (isFinishAccelerate == false && animVelocity > MIN_VELOCITY) ||
                (isFinishAccelerate == true && animVelocity > LAST_VELOCITY))
            {
                // Velocity changes only while rising, while above MIN_VELOCITY before the final
                // phase, or while above LAST_VELOCITY in it, so each phase holds its floor speed
                // once reached.
                animVelocity += animAccelerate * deltaTime;
            }
        }
    }

    void MoveObjectToLeft(GameObject obj, float dX)
    {
        Vector3 pos = obj.transform.localPosition;
        obj.transform.localPosition = new Vector3(pos.x - dX, pos.y, pos.z);
    }

    public void Initialize(int[] card_idxs, int peeked_card_idx)
    {

        ResetObj();

        int index = 0;
        for (int i = 0; i < card_idxs.Length; i++)
        {
            // Keeps the last match; if peeked_card_idx is absent, index stays 0.
            if (card_idxs[i] == peeked_card_idx)
            {
                index = i;
            }
        }

        // Takes up to four cards ending at index + 4 or the array end: ten cards with the peeked
        // one at 8 give 6 to 9, while three cards give cardRange 3.
        int end = Mathf.Clamp((index + 4), index, card_idxs.Length);
        int begin = Mathf.Clamp((end - 4), 0, card_idxs.Length);

        cardRange = (end - begin);

        selectedCardIdx = peeked_card_idx;

        for (int i = begin; i < end; i++)
        {
            CreateCardImageSprite(card_idxs[i]);
        }

        CreateCardImageSprite(peeked_card_idx);

        incAcceleTime = defaultIncAcceleTime * (cardRange / 4f);
        decAcceleTime = defaultDecAcceleTime * (cardRange / 4f);
        lastAccelTime = defaultLastAccelTime;
    }


    /// <summary>
    /// The named message is sent to target when the result is shown by Update or NoAnimation_EF; a
    /// null target gets no notification.
    /// </summary>
    public void SetCallback(GameObject target, string callbackFunc)
    {
        parent = target;
        animFinishCallback = callbackFunc;
    }

    void ResetObj()
    {
        foreach (KeyValuePair<int, GameObject> card in DIc_CardObj)
        {
            GameObject grid = card.Value;
            Object.DestroyImmediate(grid);
        }
        DIc_CardObj.Clear();
    }

    public void CreateCardImageSprite(int idx)
    {
    }

    void SetCardNum(UISprite Sprite_num, int card_num)
    {
        Sprite_num.atlas = m_CardLottoAtlas;
        // Picks the sprite by a two-digit number, so card 7 uses skillup_n07.
        Sprite_num.spriteName = string.Format("skillup_n{0:00}", card_num);
        Sprite_num.MakePixelPerfect();
        Sprite_num.depth = 6;
    }

    /// <summary>
    /// Shows the result without rolling, with the same sound, effect, centring, hiding and callback
    /// as the end of Update.
    /// </summary>
    public void NoAnimation_EF()
    {
        CreateCardImageSprite(selectedCardIdx);

        SoundManager.PlayEffectSound(eEffectSound.LOTTO_RESULT, 0f);

        int cEF = effect_ChangeStat.Length;

        if (selectedCardIdx > 0 && selectedCardIdx % cEF < cEF)
        {
            int idx = 0;

            if (selectedCardIdx % cEF == 0)
            {
                idx = cEF - 1;
            }
            else
            {
                idx = (selectedCardIdx % cEF) - 1;
            }

            effect_ChangeStat[idx].gameObject.SetActive(true);
        }

        DIc_CardObj[selectedCardIdx].transform.localPosition = new Vector3(0f, 0f, -1f);

        foreach (KeyValuePair<int, GameObject> card in DIc_CardObj)
        {
            GameObject grid = card.Value;
            if (card.Key != selectedCardIdx)
            {
                grid.gameObject.SetActive(false);
            }
        }

        if (parent != null)
        {
            parent.SendMessage(animFinishCallback);
        }
    }

    public void StartAnimation()
    {
        for (int i = 0; i < effect_ChangeStat.Length; i++)
        {
            effect_ChangeStat[i].gameObject.SetActive(false);
        }
        
        // With fewer than four cards in the window the result is shown directly.
        if (cardRange < 4)
        {
            NoAnimation_EF();
            return;
        }

        isNeedAnimation = true;
        isNeedIncreaseVelocity = true;
        isFinishAccelerate = false;

        animVelocity = INIT_VELOCITY;
        // With the default one-second rise this is (800 - 100) / 1 = 700 per second.
        animAccelerate = (MAX_VELOCITY - INIT_VELOCITY) / incAcceleTime;
        animTime = 0f;

        totalSlotWidth = CARD_WIDTH * DIc_CardObj.Count;
    }
}
