/*
 * Chat server result codes: 0 is success, and errors are grouped by thousands (1xxx channel and
 * connection limits, 2xxx login, 3xxx state and parameters, 4xxx unknown, parsing and cache
 * failures). MAX is 4004, one above the last error code.
 */
namespace ChatServer
{
	public enum eChatErrorCode
	{
		SUCCESS = 0,
		ERR_MAX_CHANNEL_USER_NUM = 1001,
		ERR_MAX_SERVER_USER_NUM = 1002,
		ERR_CHANNEL_NOT_FOUND = 1003,
		ERR_CONN_REFUSE_FAILED = 1004,
		ERR_CONN_EXCEED_COUNT_LIMITED = 1005,
		ERR_LOGIN_DUPPLICATED = 2001,
		ERR_STATE_NOT_ALLOW = 3001,
		ERR_CHANNEL_NOT_FOUND_USER = 3002,
		ERR_CHANNEL_ALREADY_JOIN = 3003,
		ERR_INCORRECT_PARAM_FAILED = 3004,
		ERR_JSON_PARSING_FAILED = 3005,
		ERR_UNKNOWN = 4001,
		ERR_PARSING_FAILED = 4002,
		ERR_USER_COULD_NOT_FOUND_CACHE = 4003,
		MAX = 4004,
	}
}
