/*
 * Builds, from raw tab-separated text, a static lookup of narration messages grouped by hole
 * number. Initialize replaces the dictionary and then handles each row: GetScript fetches or
 * creates the hole's ProModeScriptInfo, and NewNarration fetches or creates the narration for the
 * row's sequence, whose message the row then sets. Narrations keep the order in which each
 * sequence first appears. GetInfo reads the dictionary that Initialize creates, so Initialize has
 * to run before any lookup.
 */
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// 프로모드 히오스 스크립트 정보
    /// </summary>
    public class ProModeScriptInfo
    {
        public class Narration
        {
            public string message;
            private readonly int sequence;

            public Narration(int _seq)
            {
                sequence = _seq;
            }

            public int Sequence
            {
                get { return sequence; }
            }
        }

        private readonly byte stage_no;
        public List<Narration> narrations = new List<Narration>();

        public ProModeScriptInfo(byte _stage_no)
        {
            stage_no = _stage_no;
        }

        /// <summary>
        /// Returns the existing narration when the sequence is already present. As a result, a
        /// repeated hole and sequence pair makes the later row's message replace the earlier one.
        /// </summary>
        public Narration NewNarration(int _seqence)
        {
            int index = narrations.FindIndex(rhs => rhs.Sequence == _seqence);
            if(index != -1)
            {
                return narrations[index];
            }

            Narration pScript = new Narration(_seqence);
            narrations.Add(pScript);

            return pScript;
        }
    }
    
    public class ProModeScriptTable
    {
        #region IScriptTable
        private static bool m_bInitialized;

        private static Dictionary<byte, ProModeScriptInfo> m_scriptDic = null;
        
        /// <summary>
        /// Creates and registers a ProModeScriptInfo the first time a hole number is seen, so only
        /// holes named by some row appear in the dictionary.
        /// </summary>
        private static ProModeScriptInfo GetScript(byte _hole_num)
        {
            ProModeScriptInfo scriptInfo = GetInfo(_hole_num);
            if(scriptInfo == null)
            {
                scriptInfo = new ProModeScriptInfo(_hole_num);
                m_scriptDic.Add(_hole_num, scriptInfo);
            }

            return scriptInfo;
        }

        public static bool Initialize(string tableRawData)
        {
            m_bInitialized = false;
            // A new dictionary on every call drops the results of any earlier Initialize.
            m_scriptDic = new Dictionary<byte, ProModeScriptInfo>();

            // 행단위 분리
            string[] stringSeparators = new string[] { "\r\n", "\n" };
            string[] lines = tableRawData.Split(stringSeparators, System.StringSplitOptions.RemoveEmptyEntries);

            // 유효성 체크
            try
            {
                // 2번째 줄부터 실제 데이터
                // 1행 : 컬럼 설명
                // 2행 : 빈 행
                // 3행 : 기본값 행
                for (int i = 1; i < lines.Length; i++)
                {
                    // Rows come from the second non-blank line on, and rows with an empty first
                    // column are skipped. The hole number must parse as a byte, 0..255, and each
                    // row needs three columns.
                    string[] values = lines[i].Split('\t');
                    if (values[0].Equals(string.Empty))
                        continue;

                    int c = 0;
                    
                    //히오스(Hole Host Script)
                    byte hole_num = byte.Parse(values[c++]);
                    int seqence = int.Parse(values[c++]);

                    //히오스 타입
                    ProModeScriptInfo scriptInfo = GetScript(hole_num);
                    ProModeScriptInfo.Narration narration = scriptInfo.NewNarration(seqence);

                    //히오스 메시지
                    narration.message = values[c++];
                }
            }
            catch (System.Exception)
            {
                // Any parse error ends the load with false. Rows already read stay in the
                // dictionary, while IsInitialized reports false.
                return false;
            }

            m_bInitialized = true;

            return true;
        }

        public static bool IsInitialized()
        {
            return m_bInitialized;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Returns null for a hole number that no row named.
        /// </summary>
        public static ProModeScriptInfo GetInfo(byte stage_hole_number)
        {
            if(m_scriptDic.ContainsKey(stage_hole_number))
            {
                return m_scriptDic[stage_hole_number];
            }

            return null;
        }
        #endregion
    }
}
