namespace Shared
{
    /// <summary>
    /// 해당 구조체로 특정 튜플 키 값을 나타낸다.
    /// </summary>
    public struct EventTupleKey
    {
        public int m_EventID;           // 이벤트 아이디 (각 프로토콜에서 다른 값을 할당하지만, 해당 이벤트에서 발급중인 유니크한 번호이다)
        public int m_DetailID;          // 이벤트 디테일 아이디

        /// <summary>
        /// 임시 생성자
        /// </summary>
        /// <param name="_e"></param>
        /// <param name="_d"></param>
        public EventTupleKey(int _e, int _d)
        {
            this.m_EventID = _e;
            this.m_DetailID = _d;
        }

        /// <summary>
        /// 다이렉트로 참조하지 않도록 튜플키가 유효함을 표기한다. 외부에서 튜플키를 둘 다 참조하여 사용하거나 둘다 참조 하지 않도록 주의할 것
        /// EventID, DetailID 값이 모두 0을 초과한 경우, 튜플키가 유효하다고 한다.
        /// </summary>
        public bool IsValid
        {
            // Both IDs must be positive; a default key (0,0) is invalid.
            get { return (this.m_EventID > 0 && this.m_DetailID > 0); }
        }
    }
}
