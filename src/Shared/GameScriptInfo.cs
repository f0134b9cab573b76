/*
 * Holds the narration script for one stage hole, optionally tied to a course index. NewNarration
 * is a get-or-create keyed by sequence number, so repeated calls with the same sequence return and
 * fill one Narration. Each Narration turns its narrator code into a display name through the
 * shared static table.
 */
using System.Collections.Generic;

namespace Shared {
    public class GameScriptInfo {
        private readonly byte stage_hole_num;
        private int course_index;                                                           //  맵 인덱스
        public List<Narration> narrations = new List<Narration>();
        

        /// <summary>
        /// course_index stays 0 when only the hole number is given.
        /// </summary>
        public GameScriptInfo(byte _hole_number) { this.stage_hole_num = _hole_number; }
        public GameScriptInfo(byte _hole_number, int _course_index)
        {
            this.stage_hole_num = _hole_number; this.course_index = _course_index;
        }


        /// <summary>
        /// code to string
        /// </summary>
        public static string[] narrator_code_to_string = new string[] 
        {
            "미지정", 
            "다나", "아랑", "말레나", "보니", "린", "스승", "아랑", "말레나", "보니", "린", "스승", "다나", "단미", "앨리스", "앨리스"
        };

        public Narration NewNarration(int _seqence)
        {
            // This is a linear search. The list keeps insertion order and is not sorted by
            // sequence.
            int index = narrations.FindIndex(rhs => rhs.Sequence == _seqence);
            if (index != -1)
                return narrations[index];
            else
            {
                Narration narration = new Narration(_seqence);
                narrations.Add(narration);
                return narration;
            }
        }

        public class Narration
        {
            /// <summary>
            /// A new narration starts with code 0, which picks the table's first entry.
            /// </summary>
            public Narration(int _seq) { this.sequence = _seq; this.narrator_code = 0; this.narrator_type = 0; this.message = string.Empty; }
            public byte narrator_code;
            public byte narrator_position;
            public byte narrator_type;
            public string message;
            public byte background_code;

            readonly int sequence;

            public int Sequence { get { return this.sequence; } }
            public string Narrator
            {
                get
                {
                    // narrator_code is a byte, so it cannot be negative and only the upper bound
                    // is checked. The table has 16 entries, so codes 16 and above give an empty
                    // name.
                    if (this.narrator_code < narrator_code_to_string.Length)
                        return narrator_code_to_string[this.narrator_code];
                    else
                        return string.Empty;
                }
            }
        }
    }
}
