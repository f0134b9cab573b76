using System;
using System.Collections.Generic;
using UnityEngine;

namespace Shared
{
    //스테이지 보상 상자
    public struct StageReward
    {
        public eStageRewardType rewardType;
        public int rewardValue;
    }

    //스테이지 홀 미션
    public struct StageHoleAdditionalInfo
    {
        public int hole_idx;
        public List<StageMission> missionArray;
        public int[] starPoints;
        public StageReward[] rewards;
        public int stagePosX;
        public int stagePosY;
        public int picturePosX;
        public int picturePosY;
        public String missionDesc;
        /// <summary>
        /// The sheet stores each value as uint8, but it is read as int here.
        /// </summary>
        public List<int> wind_dir; // uint8으로 데이터시트에 박아서 보내는데 이를 읽기 위해선 int다.
        public int wind_speed;
        public int wind_speed_limit;
        public String mission_title;
        /// <summary>
        /// startX and startZ give a virtual start position on the X–Z plane.
        /// </summary>
        public float startX; // 가상 위치 X, Z. 
        public float startZ;

    }

    /// <summary>
    /// seq and order set where a saved bot entry sits within its map.
    /// </summary>
    public struct SaveStageBotDataInfo
    {
        public int mapIndex;
        public int order;
        public int seq;
        public string caption;
    }

    public enum StageModeType
    {
        Normal, //일반
        Tutorial, //튜토리얼
        Special, //이벤트
    }
}
