using UnityEngine;

public class   UserInstanceData
{
	public int  userCode;// 유저 고유코드 0보다 큰지 항상 확인하자
	public int	dbid;// 실제 서버에서 일련번호 자료형 int32임(int.MaxValue를 넘지 않도록 주의..)
	public bool isGuest;
	public bool cipherCode;        // 암호화통신여부 
	public bool compress;          // 압축여부 

	public string fenretoPlayerID;// 플레이어 아이디

	public string aesKey = string.Empty;
	public string gameNick = string.Empty;
	public byte   userType;
	public byte	  logUserType;
	/// <summary>
	/// isSecurity is the only flag that starts true; cipherCode and compress start false.
	/// </summary>
	public bool   isSecurity = true;

	public byte		device_type;									// 1: android, 2: ios, 3: net-market, 0: else
	public int seasonNo;
	public string countryCode = "kr";
	public string timeZoneCode = "KST";
	
	public bool isStageManager;
}
