/*
 * Runs the order-draw screen of a PVP match as a timed state machine stepped by Update. GradeInit
 * stores the drawn order values and starts Order_Init, which pops one ball per player every 0.4
 * seconds, then shows that many buttons and loads the animator controller for the player count;
 * Order_Production then waits one second before it unlocks clicks. PersonSetting sets
 * orderPersonCount (4 until it is called), which Order_Init reads, and lays out the slots. A click
 * reveals every slot's value with the local player's own order in the clicked slot, and starts
 * Order_Draw, which sets isEndProduction after two seconds.
 */
using UnityEngine;

public class InGameUI_PVPOrderDraw : MonoBehaviour
{
    /// <summary>
    /// States stepped by Update; Nothing makes Update return at once, and Order_Pick is handled
    /// with no action.
    /// </summary>
    public enum eOrderDrawProduction
    {
        Nothing,
        Order_Init,
        Order_Production,
        Order_Draw,
        Order_Pick,
    }

    public enum ePlayerCount
    {
        TwoPlayer,
        ThreePlayer,
        FourPlayer,
    }

    /// <summary>
    /// Init and the click handlers index slots 0 to 3 directly, so each of these four arrays needs
    /// at least four entries.
    /// </summary>
    public UIButton[] btn_Orders;
    public UISprite[] sprite_Grades;
    public GameObject[] myOrder_Effects;
    public TweenScale[] ballObjects;
    public GameObject choiceObject;
    public bool isEndProduction;

    /// <summary>
    /// Indexed by player count minus two, so entries 0, 1 and 2 serve 2, 3 and 4 players.
    /// </summary>
    public RuntimeAnimatorController[] racs;
    /// <summary>
    /// Their shared materials are made fully transparent when Order_Production ends.
    /// </summary>
    public Renderer[] effectRenderers;

    private Animator orderDrawAnimator;

    /// <summary>
    /// Next ball to pop during Order_Init; it runs one past orderPersonCount before that state
    /// ends, and is then reset to 0.
    /// </summary>
    private int currentProductionIndex;

    /// <summary>
    /// Zero-based own order, taken from the first drawn value in GradeSetting; it indexes the first
    /// half of gradeStrings.
    /// </summary>
    private int myOrder;
    private int[] gradeList;

    /// <summary>
    /// True from Init until Order_Production finishes; while it is true, or once isOrderSelected is
    /// set, the click handlers do nothing.
    /// </summary>
    private bool isProductionStart;
    private bool isOrderSelected;

    private eOrderDrawProduction production;

    /// <summary>
    /// Seconds gathered in the current timed state; each state resets it when its wait ends.
    /// </summary>
    private float fDelta;

    private readonly string[] orderBallStrings = 
    {
        "num_ball",
        "num_ball_01",
        
    };
    /// <summary>
    /// Entries 0 to 3 give the initial slot faces and the local player's own order; entries 4 to 7
    /// give the revealed values, where value 1 maps to index 4.
    /// </summary>
    private readonly string[] gradeStrings =
    {
        "num01",
        "num02",
        "num03",
        "num04",
        "num05",
        "num06",
        "num07",
        "num08",
    };

    /// <summary>
    /// Button positions per player count, 159 units apart; PersonSetting puts each ball 60 right of
    /// and 60 below its button.
    /// </summary>
    private readonly Vector3[] itemPosition_2P =
    {
        new Vector3(-139, 59, 0),
        new Vector3(20, 59, 0),
    };

    private readonly Vector3[] itemPosition_3P =
    {
        new Vector3(-218, 59, 0),
        new Vector3(-59, 59, 0),
        new Vector3(100, 59, 0),
    };

    private readonly Vector3[] itemPosition_4P =
    {
        new Vector3(-298, 59, 0),
        new Vector3(-139, 59, 0),
        new Vector3(20, 59, 0),
        new Vector3(179, 59, 0),
    };

    private int orderPersonCount = 4;

    void Awake()
    {
        this.orderDrawAnimator = gameObject.GetComponent<Animator>();
        Init();
    }

    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Puts the screen back to its pre-draw look: all four slots hidden with unpicked ball sprites
    /// and the first four grade names, and clicks locked until the next Order_Production ends.
    /// Awake, OnEnable and GradeInit all call it.
    /// </summary>
    void Init()
    {
        this.myOrder = 0;
        this.fDelta = 0;

        isEndProduction = false;

        isProductionStart = true;
        isOrderSelected = false;

        if (choiceObject != null)
            choiceObject.SetActive(false);

        for (int i = 0; i < 4; i++)
        {
            this.sprite_Grades[i].spriteName = this.gradeStrings[i];
            this.myOrder_Effects[i].SetActive(false);

            this.btn_Orders[i].normalSprite = orderBallStrings[0];
            this.btn_Orders[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (eOrderDrawProduction.Nothing == production)
            return;

        switch (this.production)
        {
            case eOrderDrawProduction.Order_Init:
                fDelta += Time.deltaTime;
                // One ball pops per 0.4 second tick, and the tick after the last ball only waits;
                // with 3 players, balls 0 to 2 pop on the first three ticks and the fourth tick,
                // at about 1.6 seconds, ends the state.
                if (fDelta >= 0.4f)
                {
                    if (currentProductionIndex < orderPersonCount)
                    {
                        ballObjects[currentProductionIndex].gameObject.SetActive(true);
                        // Resetting before PlayForward replays the tween from its start even if it
                        // already ran in an earlier draw.
                        ballObjects[currentProductionIndex].ResetToBeginning();
                        ballObjects[currentProductionIndex].enabled = true;
                        ballObjects[currentProductionIndex].PlayForward();
                    }

                    fDelta = 0;
                    currentProductionIndex++;
                    if (currentProductionIndex > orderPersonCount)
                    {
                        currentProductionIndex = 0;

                        // Walks every button, not only the active players, so slots past
                        // orderPersonCount stay hidden; grade sprites stay hidden until a pick
                        // reveals them, and the balls give way to the buttons.
                        for (int i = 0; i < btn_Orders.Length; i++)
                        {
                            this.sprite_Grades[i].spriteName = this.gradeStrings[i];
                            this.sprite_Grades[i].gameObject.SetActive(false);
                            if (i < orderPersonCount)
                                this.btn_Orders[i].gameObject.SetActive(true);
                            else
                                this.btn_Orders[i].gameObject.SetActive(false);

                            ballObjects[i].gameObject.SetActive(false);
                        }

                        // 2 players select racs[0] and 4 players racs[2].
                        int orderDrawAniIndex = orderPersonCount - 2;
                        if (orderDrawAnimator != null)
                        {
                            orderDrawAnimator.runtimeAnimatorController = racs[orderDrawAniIndex];
                            orderDrawAnimator.enabled = true;
                        }

                        production = eOrderDrawProduction.Order_Production;
                    }
                }
                break;

            case eOrderDrawProduction.Order_Production:
                fDelta += Time.deltaTime;
                if (fDelta >= 1.0f)
                {
                    fDelta = 0;

                    // Clicks are accepted from here on.
                    isProductionStart = false;

                    for (int i = 0; i < effectRenderers.Length; i++)
                    {
                        // sharedMaterial changes the material asset itself, so every renderer that
                        // uses it turns transparent as well.
                        effectRenderers[i].sharedMaterial.color = new Color(0, 0, 0, 0);
                    }

                    production = eOrderDrawProduction.Nothing;
                }
                break;

            case eOrderDrawProduction.Order_Draw:
                fDelta += Time.deltaTime;
                if (fDelta >= 2.0f)
                {
                    production = eOrderDrawProduction.Nothing;
                    fDelta = 0;

                    // Outside Init's reset this is the only place that sets isEndProduction, so it
                    // marks that a pick was made and its two-second display is over.
                    isEndProduction = true;
                }
                break;

            case eOrderDrawProduction.Order_Pick:
                break;
        }
    }

    /// <summary>
    /// Stores the player count and places the first personCount buttons and balls from the matching
    /// table; with 3 players, slot 0 goes to (-218, 59) and its ball to (-158, -1). A count other
    /// than 2, 3 or 4 changes orderPersonCount but moves nothing.
    /// </summary>
    public void PersonSetting(int personCount)
    {
        orderPersonCount = personCount;

        for (int i = 0; i < orderPersonCount; i++)
        {
            switch (orderPersonCount)
            {
                case 2:
                    btn_Orders[i].transform.localPosition = itemPosition_2P[i];
                    ballObjects[i].transform.localPosition = new Vector3(itemPosition_2P[i].x + 60, itemPosition_2P[i].y - 60, 0);
                    break;

                case 3:
                    btn_Orders[i].transform.localPosition = itemPosition_3P[i];
                    ballObjects[i].transform.localPosition = new Vector3(itemPosition_3P[i].x + 60, itemPosition_3P[i].y - 60, 0);
                    break;

                case 4:
                    btn_Orders[i].transform.localPosition = itemPosition_4P[i];
                    ballObjects[i].transform.localPosition = new Vector3(itemPosition_4P[i].x + 60, itemPosition_4P[i].y - 60, 0);
                    break;

            }
        }
    }

    /// <summary>
    /// Starts a new draw. The animator is switched off before Init so the previous draw animation
    /// stops, and Order_Init turns it back on with the controller for the current count. The grades
    /// array is kept as given and read again on the pick.
    /// </summary>
    public void GradeInit(int[] grades)
    {
        if (this.orderDrawAnimator != null)
        {
            this.orderDrawAnimator.enabled = false;
        }

        Init();
        
        gradeList = grades;
        production = eOrderDrawProduction.Order_Init;
    }

    /// <summary>
    /// Writes each drawn value into the slot with the same index as gradeStrings[value - 1 + 4] and
    /// shows it, so values must be 1 to 4. The first value is the local player's own order: for {2,
    /// 1, 3}, myOrder becomes 1 and the slots show gradeStrings[5], [4] and [6].
    /// </summary>
    void GradeSetting(int[] grades)
    {
        for (int i = 0; i < grades.Length; i++)
        {
            if (i == 0)
            {
                myOrder = grades[0] - 1;
            }

            int spriteIndex = grades[i] - 1 + 4;
            sprite_Grades[i].spriteName = this.gradeStrings[spriteIndex];
            sprite_Grades[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Picking ball 1: slot 0 already holds the first drawn value, so only its face changes from
    /// the revealed style to the own-order style.
    /// </summary>
    public void OnClick_Item1()
    {
        if (isProductionStart || isOrderSelected)
            return;

        if (!isOrderSelected)
            isOrderSelected = true;

        SoundManager.PlayEffectSound(eEffectSound.HOLE_IN, 0f);
        GradeSetting(gradeList);

        btn_Orders[0].normalSprite = orderBallStrings[1];
        sprite_Grades[0].spriteName = gradeStrings[myOrder];

        for (int i = 0; i < 4; i++)
        {
            this.myOrder_Effects[i].SetActive(false);
        }

        this.myOrder_Effects[0].SetActive(true);

        ChoiceProduction();
    }

    public void OnClick_Item2()
    {
        if (isProductionStart || isOrderSelected)
            return;

        if (!isOrderSelected)
            isOrderSelected = true;

        SoundManager.PlayEffectSound(eEffectSound.HOLE_IN, 0f);

        GradeSetting(gradeList);

        // Swaps the picked slot with slot 0: slot 0 takes the value GradeSetting put in slot 1,
        // and slot 1 then shows the own order. With grades {3, 1}, slot 0 ends with
        // gradeStrings[4] and slot 1 with gradeStrings[2].
        sprite_Grades[0].spriteName = sprite_Grades[1].spriteName;

        btn_Orders[1].normalSprite = orderBallStrings[1];
        sprite_Grades[1].spriteName = gradeStrings[myOrder];

        // Only the picked slot keeps its highlight effect.
        for (int i = 0; i < 4; i++)
        {
            this.myOrder_Effects[i].SetActive(false);
        }

        this.myOrder_Effects[1].SetActive(true);

        ChoiceProduction();
    }

    public void OnClick_Item3()
    {
        if (isProductionStart || isOrderSelected)
            return;

        if (!isOrderSelected)
            isOrderSelected = true;

        SoundManager.PlayEffectSound(eEffectSound.HOLE_IN, 0f);

        GradeSetting(gradeList);

        // Same swap as in OnClick_Item2, for slot 2.
        sprite_Grades[0].spriteName = sprite_Grades[2].spriteName;

        btn_Orders[2].normalSprite = orderBallStrings[1];
        sprite_Grades[2].spriteName = gradeStrings[myOrder];

        for (int i = 0; i < 4; i++)
        {
            this.myOrder_Effects[i].SetActive(false);
        }

        this.myOrder_Effects[2].SetActive(true);

        ChoiceProduction();
    }

    public void OnClick_Item4()
    {
        if (isProductionStart || isOrderSelected)
            return;

        if (!isOrderSelected)
            isOrderSelected = true;
        
        SoundManager.PlayEffectSound(eEffectSound.HOLE_IN, 0f);

        GradeSetting(gradeList);

        // Same swap, for slot 3.
        sprite_Grades[0].spriteName = sprite_Grades[3].spriteName;

        btn_Orders[3].normalSprite = orderBallStrings[1];
        sprite_Grades[3].spriteName = gradeStrings[myOrder];

        for (int i = 0; i < 4; i++)
        {
            this.myOrder_Effects[i].SetActive(false);
        }

        this.myOrder_Effects[3].SetActive(true);

        ChoiceProduction();
    }

    /// <summary>
    /// Shows the choice overlay and starts Order_Draw, whose two-second wait ends by setting
    /// isEndProduction.
    /// </summary>
    void ChoiceProduction()
    {
        choiceObject.SetActive(true);
        production = eOrderDrawProduction.Order_Draw;
    }
}
