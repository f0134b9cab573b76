/*
 * Holds the data shapes for golf courses and their holes. The two CreateParam structs carry the
 * raw fields that ICourseHoleInfo and IGolfCourse expose as read-only properties.
 * CourseHoleMetaInfo adds per-hole art, minimap coordinates, tips and options, reached through
 * Meta. An IGolfCourse keeps its holes addressed by hole number through add, remove, clear and get
 * calls. GameEnvironment pairs byte-sized wind values with a list of in-game events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace Shared
{
    public struct GameEnvironment
    {
        public Byte wind_dir;
        public Byte wind_speed;
        /// <summary>
        /// Being a struct, a default GameEnvironment has events set to null, so the list must be
        /// created before anything is added to it.
        /// </summary>
        public List<OccurInGameEventInfo> events;
    }

    public struct CourseHoleMetaInfo
    {
        public String courseImgName;
        public String greenImgName;
        public String modelName;
        public String modelName_lowqual;
        public int level;
        public eRecommendTypeInHole recommendType;
        public int recommendIndex;
        public int recommendSkill;
        public String tipTitle;
        public String tipDescription;
        public String minimapImgName;
        public int minimapTeeshotX;
        public int minimapTeeshotY;
        public int minimapHolecupX;
        public int minimapHolecupY;
        public int courseMapPosX;
        public int courseMapPosY;
        public string holeGuide_Amamode;
        public string holeGuide_Promode;
        public eHoleOption optionType;
        /// <summary>
        /// Kept beside optionType as a byte, so it holds only 0 through 255.
        /// </summary>
        public byte optionValue;
        public int skybox_index;
        public String greenMinimapImgName;
        public int greenMinimapHolecupX;
        public int greenMinimapHolecupY;
        public String holeListImgName;
        public float center_x;
        public float center_z;
        public int radius;
        public Boolean isBuyOneMore;
        public int rewardHole;
        public int baseSP;
    }

    public struct CourseHoleCreateParam
    {
        /// <summary>
        /// These fields line up with ICourseHoleInfo's properties, from courseIndex as CourseIndex
        /// through holeDistance as Distance.
        /// </summary>
        public int courseIndex;
        public int theme_code;
        public int holeNum;
        public int holeType;
        public int par;
        public int holeDistance;
    }

    public struct GolfCourseCreateParam
    {
        public int index;
        public String nameKorean;
        public String nameEnglish;
        public String describeImageName_1;
        public String describeImageName_2;
        public String courseImageName_big;
        public String courseImageName_small;
        public String pvp_courseImageName_big;
        public String pvp_courseImageName_small;
        public int difficulty;
        public int open_amamode;
        public int stage_background_num;
        public int stage_openstar;
        public String pro_courseDescription;
    }



    /* Golf Course */
    public enum HoleCountType
    {
        /// <summary>
        /// Each value equals its hole count, so casting to int gives the count directly; for
        /// example, (int)HoleCount9 is 9.
        /// </summary>
        HoleCount3 = 3,
        HoleCount6 = 6,
        HoleCount9 = 9,
        HoleCount18 = 18
    };


    /* Course Hole Info Interface */
    public interface ICourseHoleInfo
    {
        Int32 CourseIndex { get; }
        Int32 ThemeCode { get; }
        Int32 HoleNum { get; }
        Int32 HoleType { get; }
        Int32 Par { get; }
        Int32 Distance { get; }

        /// <summary>
        /// Meta returns a struct, so callers get a copy, and changing its fields does not alter the
        /// stored hole data.
        /// </summary>
        CourseHoleMetaInfo Meta { get; }
    }

    /* Golf Course Interface */
    public interface IGolfCourse
    {
        Int32 Index { get; }
        String NameKo { get; }
        String NameEn { get; }
        String ImageName_1 { get; }
        String ImageName_2 { get; }
        Int32 HoleCount { get; }

        Boolean AddHoleInfo(int hole_num, ICourseHoleInfo hole_info);
        void RemoveHoleInfo(int hole_num);
        void ClearHoleInfo();
        ICourseHoleInfo GetHoleInfo(int hole);
    }
   
}
