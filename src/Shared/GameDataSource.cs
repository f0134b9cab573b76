/*
 * Lets game code read map, theme and hole progress without knowing the mode. IGameDataSource
 * defines the contract, and AIModeData and PVPGameData implement it over a list of map IDs and a
 * finished-hole count. GameDataProvider keeps one source per mode and forwards calls to the source
 * of the selected mode. A source must be linked with LinkSource and the mode chosen through
 * GameMode before GetProvider or the forwarding methods are used. Each source's FinishHoleCount is
 * the cursor into its map list, so advancing it moves CurrentMapID and CurrentHoleOrder to the
 * next hole.
 */
using System;
using System.Collections.Generic;

namespace Shared
{    
    public abstract class IGameDataSource
    {

        // 현재플레이될 맵(들)의 정보를 제공함
        public abstract int CurrentMapID();
        public abstract GlobalMapInfo CurrentMapInfo();
        public abstract long CurrentGameID();

        //Theme
        public abstract int GetThemeCode();
        public abstract void SetThemeCode(int themeCode);
        public abstract int GetThemeCodeIndex();
        public abstract void SetThemeCodeIndex(int index);

        public abstract List<int> GetMapIndices(int start, int end);
        public abstract void SetMapIndices(List<int> mapIndices);
        public abstract int FinishHoleCount {get; set;}
        public abstract int CurrentHoleOrder {get;}
        public abstract int TotalHoleCount {get;}
    }

    // 게임 정보의 공급원 클래스
    public class GameDataProvider
    {
        /// <summary>
        /// One slot per game mode, indexed by the mode's integer value; a mode value of 99 or more
        /// would throw IndexOutOfRangeException here and in every lookup.
        /// </summary>
        IGameDataSource[] sourceProvider = new IGameDataSource[99];
        eGameModeGlobal selectedGameMode = eGameModeGlobal.MAX;

        public GameDataProvider()
        {
        }

        public IGameDataSource GetProvider()
        {
            return sourceProvider[(int)selectedGameMode];
        }

        public eGameModeGlobal GameMode
        {
            set
            {
                // Only PVP, PVPTab and AI can be selected; any other mode throws and leaves the
                // previous selection unchanged.
                if( value != eGameModeGlobal.PVP &&
                    value != eGameModeGlobal.PVPTab &&
                    value != eGameModeGlobal.AI)
                {
                    throw new ArgumentOutOfRangeException("GameDataProvider", "incorrect gamemode to switch");
                }
                this.selectedGameMode = value;
            }
            get
            {
                return this.selectedGameMode;
            }
        }

        /// <summary>
        /// Registers or replaces the source for a mode; unlike the GameMode setter it accepts any
        /// mode, so a source can be linked before it is selected.
        /// </summary>
        public void LinkSource( eGameModeGlobal mode, IGameDataSource provider )
        {
            this.sourceProvider[(int)mode] = provider;
        }


        // 게임 데이터 소스 후면 노출...
        public int CurrentMapID()
        {
            return sourceProvider[(int)this.selectedGameMode].CurrentMapID();
        }

        public GlobalMapInfo CurrentMapInfo()
        {
            return sourceProvider[(int)this.selectedGameMode].CurrentMapInfo(); 
        }
    }

    // ai 모드 데이터: 맵 리스트와 현재 진행 정보.
    public class AIModeData : IGameDataSource
    {
        /// <summary>
        /// Map IDs in play order; SetMapIndices replaces this with the caller's list itself, so
        /// later changes to that list show here.
        /// </summary>
        public List<int> map_info = new List<int>();
        public int maplist_idx = 0;
        public GlobalMapInfo m_map_info = null;

        public override int CurrentMapID()
        {
            return this.map_id;
        }
        /// <summary>
        /// Looks the map up in the global map table on every call and caches the result in
        /// m_map_info.
        /// </summary>
        public override GlobalMapInfo CurrentMapInfo()
        {
            this.m_map_info = Global_MapTable.GetGlobalMapInfo(this.map_id);
            return this.m_map_info;
        }

        int m_game_idx = -1;
        public int game_idx
        {
            get
            {
                return this.m_game_idx;
            }
            set
            {
                // Changing the game index also sets the theme index to the same value; assigning
                // the current value does nothing.
                if (this.m_game_idx != value)
                {
                    this.m_game_idx = value;
                    this.theme_idx = value;
                }
            }
        }

        int m_theme_idx = -1;
        public int theme_idx
        {
            get
            {
                return this.m_theme_idx;
            }
            set
            {
                if (this.m_theme_idx != value)
                {
                    this.m_theme_idx = value;
                }
            }
        }
        /// <summary>
        /// Reads the map at the finished-hole cursor; once the cursor reaches the list length, for
        /// example 9 finished holes on a 9-map list, the list indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int map_id
        {
            get
            {
                return this.map_info[this.maplist_idx];
            }
        }
        public override long CurrentGameID()
        {
            return game_idx;
        }

        public override int GetThemeCode()
        {
            return m_theme_idx;
        }
        public override void SetThemeCode(int themeCode)
        {
            m_theme_idx = themeCode;
        }
        public override int GetThemeCodeIndex()
        {
            return 0;
        }
        public override void SetThemeCodeIndex(int index)
        {
        }

        /// <summary>
        /// Returns the maps from start up to but excluding end, where end -1 means the end of the
        /// list; with 9 maps, start 2 and end -1 gives GetRange(2, 7), the maps at positions 2 to
        /// 8.
        /// </summary>
        public override List<int> GetMapIndices(int start, int end)
        {
            int   endIndex = ( end == -1 ? this.map_info.Count : end );
            return this.map_info.GetRange(start, endIndex - start);
        }
        public override void SetMapIndices( List<int> mapIndices )
        {
            this.map_info = mapIndices;
        }
        public override int FinishHoleCount
        {
            get
            {
                return this.maplist_idx;
            }
            set
            {
                this.maplist_idx = value;
            }

        }
        /// <summary>
        /// One-based number of the hole in play: with 0 holes finished this is 1.
        /// </summary>
        public override int CurrentHoleOrder
        {
            get
            {
                return this.maplist_idx + 1;
            }
        }
        public override int TotalHoleCount
        {
            get
            {
                if(this.map_info == null)
                {
                    return -1;
                }

                return this.map_info.Count;
            }
        }
    }

    // pvp 모드 데이터: 맵 리스트와 현재 진행 정보
    public class PVPGameData : IGameDataSource
    {
        public class PVPRoomData
        {
            public int m_SelectedThemeCode = 0;
            public int m_SelectedThemeIndex = 0;
        }

        /// <summary>
        /// Theme code and theme index chosen for the room, read and written by the theme accessors
        /// below.
        /// </summary>
        PVPRoomData m_RoomData = new PVPRoomData();

        public int gameMapID = 0;

        int m_PVPFinishHoleCount = 0;
        public long roomIndex = 0;
        public long gameIndex = 0;

        List<int> m_PVPMapIDList = new List<int>();

        List<int> m_PlayerOrder = new List<int>();

        public int m_HoleScore = 0;
        public int m_SumShotScore = 0;
        public byte m_SumShotCount = 0;
        public int m_SumGainExp = 0;
        public int m_SumGainGold = 0;
        public int m_LimitTimeMins = 0;
        public byte m_ShotCount = 1;

        /// <summary>
        /// Clamps to the last map once every hole is finished: with 3 maps and FinishHoleCount 3 it
        /// returns the map at index 2; an empty list throws.
        /// </summary>
        public override int CurrentMapID()
        {
            if (this.m_PVPFinishHoleCount < this.m_PVPMapIDList.Count)
            {
                return this.m_PVPMapIDList[this.m_PVPFinishHoleCount];
            }

            return this.m_PVPMapIDList[this.m_PVPMapIDList.Count - 1];
        }

        public override GlobalMapInfo CurrentMapInfo()
        {           
            return Global_MapTable.GetGlobalMapInfo(this.CurrentMapID());
        }

        public override long CurrentGameID()
        {
            return gameIndex;
        }

        public override int GetThemeCode()
        {
            return this.m_RoomData.m_SelectedThemeCode;
        }
        public override void SetThemeCode(int themeCode)
        {
            m_RoomData.m_SelectedThemeCode = themeCode;
        }
        public override int GetThemeCodeIndex()
        {
            return this.m_RoomData.m_SelectedThemeIndex;
        }
        public override void SetThemeCodeIndex(int index)
        {
            m_RoomData.m_SelectedThemeIndex = index;
        }

        public override List<int> GetMapIndices(int start, int end)
        {
            int   endIndex = ( end == -1 ? this.m_PVPMapIDList.Count : end );
            return this.m_PVPMapIDList.GetRange(start, endIndex - start);
        }
        public override void SetMapIndices( List<int> mapIndices )
        {
            this.m_PVPMapIDList = mapIndices;
        }


        // 핵심: 이 함수로 끝난 홀 개수만 조절해 주면 됨. get.
        public override int FinishHoleCount
        {
            get
            {
                return this.m_PVPFinishHoleCount;
            }
            set
            {
                this.m_PVPFinishHoleCount = value;
            }

        }
        /// <summary>
        /// Clamped like CurrentMapID, so with 3 maps it stays 3 after all 3 holes are finished
        /// instead of reaching 4.
        /// </summary>
        public override int CurrentHoleOrder
        {
            get
            {
                if (this.m_PVPFinishHoleCount < this.m_PVPMapIDList.Count)
                {
                    return this.m_PVPFinishHoleCount + 1;
                }

                return this.m_PVPMapIDList.Count;
            }
        }
        public override int TotalHoleCount
        {
            get
            {
                if(this.m_PVPMapIDList == null)
                {
                    return -1;
                }

                return this.m_PVPMapIDList.Count;
            }
        }

        /// <summary>
        /// Resets the per-hole shot count to 1 and the hole score, gained experience and gained
        /// gold to 0; the map list, finished-hole count, room and game indices, and shot sums keep
        /// their values.
        /// </summary>
        public void Init()
        {
            this.m_ShotCount = 1;
            this.m_HoleScore = 0;
            this.m_SumGainExp = 0;
            this.m_SumGainGold = 0;
        }
    }
}
