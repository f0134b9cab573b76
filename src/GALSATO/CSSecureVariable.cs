/*
 * Keeps a value of up to 8 bytes scrambled in memory. Each byte is XORed with a random
 * per-instance key and written into one of 20 storage slots, and every write moves the value to a
 * newly chosen slot. A subclass calls Initialize with the value type first, then moves raw bytes
 * through SetValue and GetValue. Once a callback is registered through NotifyEvent, each write
 * also stores a second XOR copy, and each read compares against that copy and fires the callback
 * on a mismatch. All random numbers come from one static WELL512 generator that every instance
 * shares.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace GALSATO
{
    internal static class NotifyEvent
    {
        public delegate void CallbackFalsificationNotify();

        /// <summary>
        /// Only SetCallback turns this on, and nothing here turns it off. SetValue and GetValue
        /// skip all integrity work while it is false.
        /// </summary>
        static public bool bEnable = false;

        static public event CallbackFalsificationNotify CallbackFalsificationNotifyHandler = null;

        static public void SetCallback(CallbackFalsificationNotify callback)
        {
            bEnable = true;
            // Inside the declaring class, assigning the event replaces any earlier subscriber, so
            // only the most recent callback is kept.
            CallbackFalsificationNotifyHandler = callback;
        }

        static public void NotifyFalsification()
        {
            // Guards against SetCallback having been handed null, in which case a detected
            // mismatch is ignored.
            if (CallbackFalsificationNotifyHandler != null)
            {
                CallbackFalsificationNotifyHandler();
            }
        }
    }

    public class WellRng
    {
        const int WELLRNG512_TB_NUM = 16;
        /// <summary>
        /// Index of the state word the next draw starts from. Because it is static, every instance
        /// shares it.
        /// </summary>
        static uint _index = 0;
        /// <summary>
        /// Sixteen 32-bit state words. Every draw rewrites them in place, and all callers share
        /// them.
        /// </summary>
        static uint[] _state = 
        { 
            414664567, 
            2282248934, 
            4279200368, 
            1711684554, 
            2405801727, 
            4167216745, 
            1634467795, 
            376229701, 
            3608007406, 
            1308918612, 
            956543938, 
            2808555105, 
            1231636301, 
            1047427035, 
            2932959818, 
            3654703836 
        };

        public static void WELLINIT()
        {
            System.Random rd = new System.Random();
            // Only the starting index is randomised; the state table is not reseeded. Every
            // Initialize call runs this again.
            _index = (uint)rd.Next(0, WELLRNG512_TB_NUM);
        }

        /// <summary>
        /// Runs one step of the WELL512 recurrence. It mixes the current word with the words 13 and
        /// 9 positions ahead (mod 16), writes two state words back, steps the index back by one,
        /// and returns the last word written.
        /// </summary>
        public static uint WELLRNG512()
        {
            uint a;
            uint b;
            uint c;
            uint d;

            a = _state[_index];
            // The & 15 keeps offsets inside the 16-word table. For example, index 5 reads word 2
            // here and word 14 below.
            c = _state[(_index + 13) & 15];
            b = a ^ c ^ (a << 16) ^ (c << 15);
            c = _state[(_index + 9) & 15];

            c ^= (c >> 11);
            a = _state[_index] = b ^ c;
            d = a ^ ((a << 5) & 0xDA442D20u);
            // Adding 15 under & 15 steps back one word: index 0 becomes 15, and index 7 becomes 6.
            _index = (_index + 15) & 15;
            a = _state[_index];

            _state[_index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
            return _state[_index];
        }
    }

    /// <summary>
    /// Base for the protected value holders. All fields are per instance; only the generator is
    /// shared.
    /// </summary>
    public class CSecureVarBase
    {
        //멤버변수
        public int m_nDataType = 0;			// 실제 데이터 타입

        // 기능에 사용되는 멤버변수
        protected int m_nActiveIndex = 0;		// 활성화되어있는 저장소(Active: true)
        /// <summary>
        /// The slot that was active before the last write. GetStrgIndexToSave avoids it so that
        /// consecutive writes tend to land in different slots.
        /// </summary>
        protected int m_nOldIndex = 0;		// 이전에 활성화하였던 저장소
        /// <summary>
        /// Number of bytes actually stored, decrypted and verified. The 8-byte slot buffers limit
        /// it to 8.
        /// </summary>
        protected int m_nTypeSize = 0;		// 데이터 타입에 따른 실제 사이즈
        /// <summary>
        /// Eight random bytes. Byte i of the value is XORed with byte i of this key.
        /// </summary>
        protected byte[] m_abyDataXorKey;		// 데이터 생성시 사용된 Key
        /// <summary>
        /// A single byte XORed over the stored bytes to build the copy kept in m_acVerifyStorage.
        /// </summary>
        protected byte m_byVerifXorKey = 0;		// 무결성 검사시 사용되는 Key

        // 특수한변수들
        protected DATA_STRG[] m_pstStrg;	// 데이터 저장 구조
        /// <summary>
        /// The active slot's encrypted bytes XORed with m_byVerifXorKey, as of the last write made
        /// while checks were on.
        /// </summary>
        protected byte[] m_acVerifyStorage;	// 무결성 검사에 사용 

        // 기타 변수 
        protected WellRng m_WellRng = null;

        /// <summary>
        /// Must run before any SetValue or GetValue. It sizes the type, draws both keys, allocates
        /// the slots and stores a zero value. bool and char are sized by hand because
        /// Marshal.SizeOf gives their unmanaged sizes (4 and 1) rather than 1 and 2.
        /// </summary>
        protected void Initialize(Type t)
        {
            WellRng.WELLINIT();
            if (t.Equals(typeof(bool)))
            {
                m_nTypeSize = 1;
            }
            else if (t.Equals(typeof(char)))
            {
                m_nTypeSize = 2;
            }
            else
            {
                // For example, int gives 4 and long or double give 8. Anything above 8 makes
                // SetMemInit return before filling the slots.
                m_nTypeSize = Marshal.SizeOf(t);
            }
            // 변수 초기화
            m_nActiveIndex = 0;
            m_nOldIndex = 0;

            // 사용되는 Key 생성
            m_abyDataXorKey = new byte[8];

            for (int i = 0; i < 8; ++i)
            {
                // GetRandom(0, 255) covers 0 through 255 inclusive, so every byte value can occur.
                m_abyDataXorKey[i] = (byte)GetRandom(0, 255);
            }
            m_byVerifXorKey = (byte)GetRandom(0, 255);

            // 데이터가 사용될 메모리 할당
            AllocMem();

            // 메모리 초기 설정
            SetMemInit(m_nTypeSize);
        }

        protected int GetRandom(int nMin, int nMax)
        {
            // Maps the 32-bit draw into nMin..nMax inclusive with a modulo. For example,
            // GetRandom(0, 19) takes draw % 20, so a draw of 45 gives 5.
            return (int)(WellRng.WELLRNG512() % (nMax - nMin + 1) + nMin);
        }

        protected int GetTickTime()
        {
            return Environment.TickCount;
        }

        /// <summary>
        /// Always creates 20 slots, each with an 8-byte storage buffer and an 8-byte garbage
        /// buffer, plus the 8-byte verify buffer. It always returns true.
        /// </summary>
        protected bool AllocMem()
        {
            m_pstStrg = new DATA_STRG[20];

            for (int i = 0; i < 20; ++i)
            {
                m_pstStrg[i].acStorage = new byte[8];
                m_pstStrg[i].acGarbage = new byte[8];
            }

            m_acVerifyStorage = new byte[8];

            return true;
        }

        /// <summary>
        /// Gives each slot its own random bytes, written to both storage and garbage. When SetValue
        /// later empties a slot, the slot reverts to exactly this noise.
        /// </summary>
        protected void SetMemInit(int nTypeSize)
        {
            if (m_pstStrg == null)
            {
                return;
            }
            // Larger types would overrun the 8-byte buffers, so no slot is filled for them.
            if (nTypeSize > 8)
            {
                return;
            }

            // 모든 저장소에 쓰레기 데이터로 초기화 한다.
            for (int i = 0; i < 20; ++i)
            {
                for (int j = 0; j < nTypeSize; ++j)
                {
                    byte gabage = (byte)GetRandom(0, 255);
                    m_pstStrg[i].acStorage[j] = gabage;
                    m_pstStrg[i].acGarbage[j] = gabage;
                }
            }
            // Slot 0 starts active so that GetCurrentStrgIndex has an answer for the first
            // SetValue.
            m_pstStrg[0].bActive = true;


            // 생성된 데이터에 대한 무결성 검사를 설정해준다.
            byte[] temp = new byte[8];
            // Writes a zero value of 8 bytes, which passes the size check. This moves the value
            // out of slot 0 and sets the verify copy if checks are already on.
            SetValue(temp, temp.Length);
        }

        /// <summary>
        /// Chooses the slot for the next write. It makes up to 10 random draws in 0..19 looking for
        /// one that differs from both the current slot and m_nOldIndex. If all ten fail, the last
        /// draw is used as is. For example, with current slot 3 and old slot 7, the draws 3, 7, 12
        /// stop at 12.
        /// </summary>
        protected void GetStrgIndexToSave(out int nIndex, out int nOldIndex)
        {
            nIndex = 0;
            nOldIndex = 0;

            int nTempActive = GetCurrentStrgIndex();
            int nTestActive = 0;
            int nTestCount = 0;

            // 테스트 데이터 활성화 결정
            while (++nTestCount <= 10)
            {
                nTestActive = GetRandom(0, 20 - 1);
                // 현재 사용 중인 액티브와 이전에 사용한 액티브와 겹치지 않게 한다.
                if (nTestActive != nTempActive && nTestActive != m_nOldIndex)
                {
                    break;
                }
            }
            // Updated only after the loop, because the loop must compare against the previous old
            // index.
            m_nOldIndex = nTempActive;

            nOldIndex = nTempActive;
            nIndex = nTestActive;
        }

        /// <summary>
        /// 현재 게임에 적용되는 데이터 저장소의 인덱스를 리턴하여 준다.
        /// </summary>
        /// <returns>n 번째 저장소 리턴</returns>
        protected int GetCurrentStrgIndex()
        {
            // m_nActiveIndex 가 현재 활성화된 저장소라면 바로 리턴한다. 
            if (m_pstStrg[m_nActiveIndex].bActive == true)
            {
                return m_nActiveIndex;
            }
            // Reached when m_nActiveIndex points at an inactive slot. It returns the first active
            // slot found by scanning.
            for (int i = 0; i < 20; ++i)
            {
                if (m_pstStrg[i].bActive == true)
                {
                    return i;
                }
            }
            // With no active slot at all, slot 0 is used.
            return 0;
        }

        /// <summary>
        /// Encrypts pBuff into a newly chosen slot and makes that slot active. It then resets the
        /// previous slot to its garbage and deactivates it, and refreshes the verify copy. pBuff
        /// must hold at least m_nTypeSize bytes, because the loop reads that many whatever
        /// nBuffSize says. The only input rejected in practice is a zero nBuffSize.
        /// </summary>
        protected bool SetValue(byte[] pBuff, int nBuffSize)
        {
            if (nBuffSize == 0 || (nBuffSize > 8 && m_nTypeSize > nBuffSize))
            {
                return false;
            }

            // 값을 저장 할 저장소의 인덱스를 가져온다. 
            int nActiveIndex;
            int nOldIndex;
            GetStrgIndexToSave(out nActiveIndex, out nOldIndex);

            // 데이터를 암호화하여 임시로 사용하는 저장소에 저장 
            for (int i = 0; i < m_nTypeSize; ++i)
            {
                // For example, value byte 0x05 with key byte 0x03 is stored as 0x06, and GetValue
                // XORs the same key back to 0x05.
                m_pstStrg[nActiveIndex].acStorage[i] = (byte)(pBuff[i] ^ m_abyDataXorKey[i]);
            }

            // 액티브 변경
            m_nActiveIndex = nActiveIndex;
            m_pstStrg[nActiveIndex].bActive = true;

            // 이전에 사용한 저장소 비우기 
            if (nActiveIndex != nOldIndex)
            {
                // Skipped when the chosen slot equals the old one, which happens only when all ten
                // draws failed. Without this check, the value just written would be overwritten
                // with garbage.
                Buffer.BlockCopy(m_pstStrg[nOldIndex].acGarbage, 0, m_pstStrg[nOldIndex].acStorage, 0, m_nTypeSize);
                m_pstStrg[nOldIndex].bActive = false;
            }

            // 무결성 검사를 위한 데이터 변경
            if (NotifyEvent.bEnable == true)
            {
                // Skipped while checks are off, so m_acVerifyStorage only reflects writes made
                // after SetCallback.
                SetIntegrityCheckValue(nActiveIndex);
            }
            return true;
        }

        /// <summary>
        /// Decrypts the active slot into pBuff, which must hold at least m_nTypeSize bytes. A
        /// failed check only fires the callback; the decrypted value is still written out.
        /// </summary>
        protected void GetValue(byte[] pBuff, int nBuffSize)
        {
            if (nBuffSize == 0 || (nBuffSize > 8 && m_nTypeSize > nBuffSize))
            {
                return;
            }

            // 사용하고 있는 저장소의 인덱스를 가져온다.
            int nActiveIndex = GetCurrentStrgIndex();

            // 무결성 검사
            if (NotifyEvent.bEnable == true)
            {
                if (VerifyValue(nActiveIndex) == false)
                {
                    // 변조가 되었으므로 후작업 수행.
                    NotifyEvent.NotifyFalsification();
                }
            }
            // 데이터 저장소를 가져와 저장소에 맞게 복호화 시킨다. 
            for (int i = 0; i < m_nTypeSize; ++i)
            {
                pBuff[i] = (byte)(m_pstStrg[nActiveIndex].acStorage[i] ^ m_abyDataXorKey[i]);
            }
        }

        /// <summary>
        /// For example, a stored byte 0x06 with verify key 0x10 is recorded as 0x16.
        /// </summary>
        protected void SetIntegrityCheckValue(int nActiveIndex)
        {
            // 무결성 검사 
            for (int i = 0; i < m_nTypeSize; ++i)
            {
                m_acVerifyStorage[i] = (byte)(m_pstStrg[nActiveIndex].acStorage[i] ^ m_byVerifXorKey);
            }
        }

        /// <summary>
        /// Recomputes the XOR for the active slot and fails on the first byte that differs. A
        /// change to either the slot or the verify copy on its own is therefore caught.
        /// </summary>
        protected bool VerifyValue(int nActiveIndex)
        {
            // 무결성 검사.
            for (int i = 0; i < m_nTypeSize; ++i)
            {
                byte byTemp = (byte)(m_pstStrg[nActiveIndex].acStorage[i] ^ m_byVerifXorKey);
                if (byTemp != m_acVerifyStorage[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
