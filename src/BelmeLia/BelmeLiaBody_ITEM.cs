namespace BelmeLia
{
    //아이템 구매
    public class LOG_ITEM_ITEMBUY : LOG_HEADER
    {
        public int Level;                  //캐릭터 레벨
        public int Grade;                  //캐릭터 등급		  
        public int TopClear;                  //최고 완료 스테이지
        public int RecentlyStage;                  //최근 진행 스테이지
        public string RStageResult;                  //최근 진행 스테이지 결과(CLEAR, FAIL)
        public int TotalPlayCnt;                  //누적 플레이 수
        public int ShopType;                  //상점 종류(EVENT, FRIEND, CHEST, SAVE, GEARGIRL)
        public string GetItemIDX;                  //획득 아이템 정보
        public int UseGold;                  //사용 골드 수량
        public int UseCash;                  //사용 캐쉬 수량
        public int MyGold;                  //현재 보유 골드
        public int MyCash;                  //현재 보유 캐시
    }


    //아이템 업그레이드
    public class LOG_ITEM_ITEMUPGRADE : LOG_HEADER
    {
        public int Level;    //* LV             캐릭터 레벨
        public int Grade;    //* GRADE          캐릭터 등급	  
        public int TopClear;    //* TOPCLEAR          최고 완료 스테이지
        public int RecentlyStage;    //* RECENTLYSTAGE        최근 진행 스테이지
        public string RStageResult;    //* RSTAGERESULT       최근 진행 스테이지 결과(CLEAR, FAIL)
        public int TotalPlayCnt;    //* TOTALPLAYCNT         누적 플레이 수
        /// <summary>
        /// The Before, After and Option fields depend on this type. For a type 1 enhancement from 3
        /// to 4, Before is 3 and After is 4. For type 2 both are 0.
        /// </summary>
        public int UpgradeType;    //* UPGRADETYPE         아이템 업그레이드 종류(1:강화 2:슬롯오픈 3:대장장이 물발감정 4:젬스톤 제작 5:GOLDENLIGHT 제작 6: 연마 7: BLACKGLOW 제작)
        public string UpgradeItemIDX;    //* UPGRADEITEMIDX       업그레이드 대상 아이템 정보
        /// <summary>
        /// This is a string holding the slot index, so slot 1 is sent as "1" and not as a number.
        /// </summary>
        public string UpgradeItemSEQ;    //* UPGRADEITEMSEQ       업그레이드 대상 SEQ(0,1,2 => 어떤 슬롯을 열었는지 알기 위함)
        /// <summary>
        /// This is set only for types 3 and 6. For every other type it stays 0.
        /// </summary>
        public int UpgradeOption;    //* UPGRADEOPTION        아이템 업그레이드 옵션 (대장장이,연마 - 성공/실패 옵션, 그 외 수치 0)
        public int ItemLevelBefore;    //* ITEMLEVELBEFORE      강화 전 수치(그외 수치 0)
        public int ItemLevelAfter;    //* ITEMLEVELAFTER       강화 후 수치(그외 수치 0)
        public int UseGold;    //* USEGOLD              사용 골드 수량
        public int UseCash;    //* USECASH              사용 캐쉬 수량
        public int UseStoneLv1;    //* USESTONELV1          사용 업그레이드 재료 아이템Lv1
        public int MyGold;    //* MYGOLD              현재 보유 골드
        public int MyCash;    //* MYCASH              현재 보유 캐시
        public int MyStoneLv1;    //* MYSTONELV1           현재 보유 업그레이드 재료 아이템Lv1
    }

    // 110) ItemLottery 로그(LOG_ITEM_ITEMLOTTERY) 신규 요청 건
    public class LOG_ITEM_ITEMLOTTERY : LOG_HEADER
    {
        public int Level;//                  //캐릭터 레벨
        public int Grade;//                  //캐릭터 등급		  
        public int TopClear;//                  //최고 완료 스테이지
        public int RecentlyStage;//                  //최근 진행 스테이지
        public string RStageResult;//                 //최근 진행 스테이지 결과(CLEAR, FAIL)
        public int TotalPlayCnt;//                  //누적 플레이 수
        public string GetItemIDX;//                  //획득 아이템 정보
        /// <summary>
        /// Counts tickets, not gold or cash. Those are carried separately below.
        /// </summary>
        public int UseItem;//                  //사용티켓 수량
        public int UseGold;//                    //사용 골드 수량
        public int UseCash;//                    //사용 캐쉬 수량
        public int MyGold;//                    //현재 보유 골드
        public int MyCash;//                    //현재 보유 캐시
    }

    //아이템 장착 해제시에는  EquCd가 0 / 장착시에는 2 // itemIdx의 경우 해제시 0으로 표시
    // 인덱스가 바뀌었는지 확인하려면 해제 시 -> 착용 시  로그를 남겨야 한다.
    public class LOG_ITEM_EQUIP : LOG_HEADER
    {
        /// <summary>
        /// A swap takes two records: first EquipCd 0 with ItemIDX 0, then EquipCd 2 with the new
        /// ItemIDX.
        /// </summary>
        public int EquipCd;
        public int ItemIDX;
    }//LOG_ITEM_EQUIP
}
