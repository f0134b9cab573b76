namespace PVPServer
{
    /// <summary>
    /// 게임 중에 발생한 에러 코드
    /// </summary>
    public enum ePVPErrorCode
    {
        /// <summary>
        /// Error codes are grouped by thousands: 1xxx for connection and room entry, 2xxx for
        /// contract conflicts, 3xxx for room and in-game state, and 4xxx for server-side failures.
        /// </summary>
        SUCCESS = 0,                            // 성공

        //GRM  계약정보에서 사용됨(전송량제한때문에)
        ERR_RECONNECT_GAMEEND = 1001,           // 게임이 종료됨
        ERR_ROOM_PLAYERFULL = 1002,             // 최대 인원 25명이 되어, 방에 입장할 수 없다.
        ERR_ROOM_NOT_ALLREADYUSER = 1003,       // 대기방에 Ready 하지 않은 유저가 있다.
        ERR_ROOM_USERLOGOUTED = 1004,           // 대기방에 로그아웃한 유저가 있다.
        ERR_ROOM_COULD_NOT_INVITE_BUSY = 1005,
        ERR_CONN_REFUSE_FAILED = 1006,          // 게이트웨이 접속시도 차단에 실패
        ERR_ROOM_NOTCREATED = 1007,
        ERR_CONN_EXCEED_COUNT_LIMITED = 1008,   //허용된 수용량을 초과했습니다.

        /// <summary>
        /// The 2001 and 3001 groups match SERVER_CONTRACT types, as the comments note.
        /// </summary>
        ERR_ROOM_SLOT_FULL = 2001,           // SERVER_CONTRACT_TYPE_FULL == 방 슬롯이 풀 상태이다. 이유: 방에 접속하지 못했다.
        ERR_LOGIN_DUPPLICATED = 2002,        // SERVER_CONTRACT_TYPE_LOGIN == 같은 계정이 로긴했다. 이유: 없음
        ERR_ROOM_EMPTY = 3001,               // SERVER_CONTRACT_TYPE_EMPTY == 해당하는 방 번호가 없습니다. 
        ERR_INGAME_NOTSTARTEDROOM = 3002,    // SERVER_CONTRACT_TYPE_INGAME == 게임 시작을 하지 않은 방에 입장했다.
        ERR_INGAME_STATENOTGAME = 3003,      // 게임인 상태가 아닌데 시도해서 에러
        ERR_STATE_NOT_ALLOW = 3004,          // 클라이언트 상태에서 해당 프로토콜을 사용할 수 없음
        ERR_INCORRECT_PARAM = 3005,          // 파라미터가 잘못됨
        ERR_ROOM_ALREADY_STARTGAME = 3006,   // 이미 플레이가 시작된 방이라서 입장할 수 없다.
        ERR_ROOM_ENTER_ALREADY = 3007,       // 이미 게임룸에 들어와있음
        ERR_GAME_NOT_ENOUGH_TEE = 3008,      // 게임시작에 필요한 티가 없음
        ERR_DISQUALIFICATION = 3009,         // 방파제 주인이 게임을 시작하지 못함. 게임시작 취소.
        ERR_ROOM_NOTMASTER = 3010,           //방장아님

        /// <summary>
        /// Returned when a packet sequence number does not match, which relates to the Int64
        /// numbers from PacketSeqAllocator.
        /// </summary>
        ERR_INCORRECT_SEQ = 3011,            // Sequence 번호가 맞지 않음 에러 ID
        ERR_GAME_NOT_ENOUGH_GOLD = 3012,     // 게임 시작에 필요한 골드가 부족함
        ERR_GIVE_PRIZE_FAILED = 3013,        // 경기 시초보상지급 실패

        ERR_INVALID_SHOT_INFO = 3014,        // Shot 정보가 잘 못 되었음. 클라이언트에서 보낸 샷 정보가 서버에서 변조 됨

        /// <summary>
        /// The server only sends this code; it is not recorded.
        /// </summary>
        ERR_UNKNOWN = 4001,                  // 알수 없는 오류. Server에서 사용되며, Client에서는 사용하지 않으며 DB에 기록되지 않는다.
        ERR_ROOM_ISSUED_ROOMID_FAILED = 4002,   // SERVER_CONTRACT_UNKNOWN == 방을 만담에 실패함.
        ERR_ROOM_ISSUED_GAME_FAILED = 4003,           // GWM에서 게임을 만드는 것에 실패. 이유는? GWM에서 방 만듬을 실패임
        ERR_JSON_PARSER_FAILED = 4004,               // JSon Parser Failed. Update 가 되지 않았을 가능성이 있음
        ERR_USER_COULD_NOT_FOUND_CACHE = 4005,
        ERR_MATCH_FAILED_NOT_FOUND_BOT = 4006,
        ERR_MATCH_FAILED_INCORRECT_PARAM = 4007,
        ERR_MATCH_FAILED_START_BATTLE_ERROR = 4008,
        
        //게임 생성 실패
        ERR_FAILED_CREATING_GAME_DATA = 4009,

        ERR_COULD_NOT_FOUND_USER = 4010,
        ERR_SHUFFLE_MAP_ERROR = 4011,

        ERR_USER_INCORRECT_DATA = 4012,
        ERR_MATCH_TASKAFTER_FAILED = 4013,
        ERR_MATCH_MAPGROUP_INCORRECT = 4014,

        //매치후 플레이어 정보가 없음
        ERR_START_BATTLE_FAILED = 4015,

        /// <summary>
        /// ERR_MAX follows 4015 implicitly, so its value is 4016.
        /// </summary>
        ERR_MAX
    }
    
}
