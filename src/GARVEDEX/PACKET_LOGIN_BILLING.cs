/*
 * Declares the login, account and billing messages. The client authenticates with a platform
 * player ID and game token, then logs into the game server with device, locale and profile data.
 * It may also send an app hash for a security check and can turn a guest into a registered user.
 * Billing takes two steps: SC_BillingInitialize returns a transaction and product ID, then
 * CS_BillingVerify sends store purchases and SC_BillingVerify returns the granted products and the
 * per-item verify results. The responses here have only parameterless constructors, so none of
 * them stamps packet_sequence.
 */
using System.Collections.Generic;
using Shared;
using DraveLioJ.Api;

namespace GARVEDEX
{
    //------------------------------------------------------------------------
    // 로그인 / 계정
    //------------------------------------------------------------------------
    /// <summary>
    /// 플랫폼 세션(플레이어 id, 게임 토큰) 인증 요청. 암호화 없이 보낸다.
    /// </summary>
    public class CS_Authentification : CSPacket
    {
        /// <summary>
        /// Player ID and token default to empty strings, and the same pair is sent again in
        /// CS_Login.
        /// </summary>
        public string fenretoPlayerID = string.Empty;
        public string fenretoGameToken = string.Empty;
        public byte deviceTypeCD;

        public CS_Authentification() { }
    };

    public class SC_Authentification : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        public SC_Authentification() { }
    };

    /// <summary>
    /// 게임 서버 로그인 요청. 닉네임과 프로필 이미지 주소는 m_infoAsy 로 암호화해서 보낸다.
    /// </summary>
    public class CS_Login : CSPacket
    {
        public string fenretoPlayerID = string.Empty;
        public string fenretoGameToken = string.Empty;
        public string fenretoPushRegID = string.Empty;
        public string channelingNickname = string.Empty;
        public string profileImageUrl = string.Empty;
        public string deviceUniqueID = string.Empty;
        public string deviceName = string.Empty;
        public byte deviceTypeCD;
        public string timeZoneCode = string.Empty;
        public string countryCode = string.Empty;

        public CS_Login() { }
    };

    //------------------------------------------------------------------------
    public class CS_SecurityCheck : CSPacket
    {
        public string apkHashCode = string.Empty;

        public CS_SecurityCheck() { }
    };

    public class SC_SecurityCheck : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        public SC_SecurityCheck() { }
    };

    //------------------------------------------------------------------------
    /// <summary>
    /// 게스트 계정을 채널 연동된 정식 유저로 바꾼다.
    /// </summary>
    public class CS_SetRegisteredUser : CSPacket
    {
        /// <summary>
        /// isGuest is the only payload, and the response reports the outcome through error_info
        /// alone.
        /// </summary>
        public bool isGuest;

        public CS_SetRegisteredUser() { }
    };

    public class SC_SetRegisteredUser : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        public SC_SetRegisteredUser() { }
    };

    //------------------------------------------------------------------------
    // 결제
    //------------------------------------------------------------------------
    /// <summary>
    /// 결제 시작: 서버가 거래 번호를 발급하면 스토어 결제로 넘어간다.
    /// </summary>
    public class CS_BillingInitialize : CSPacket
    {
        public eBillingStoreType m_StoreType;
        public eBillingUserType m_UserType;
        public string m_UserKey = string.Empty;
        public string m_ItemId = string.Empty;

        public CS_BillingInitialize() { }
    };

    public class SC_BillingInitialize : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public string transactionId = string.Empty;     // 숫자 문자열 (long)
        public string productId = string.Empty;

        public SC_BillingInitialize() { }
    };

    /// <summary>
    /// 구매 검증. PU 는 스토어 구매 목록(purchases, JSON 배열)을, RM 은 남은 보상 확인만 보낸다.
    /// </summary>
    public class CS_BillingVerify : CSPacket
    {
        public eBillingVerifyType verifyType;
        public string appIdentifier = string.Empty;
        public eBillingStoreType storeType;
        public string purchases = string.Empty;
        public string userKey = string.Empty;
        public string countyCode = string.Empty;
        public string timezone = string.Empty;

        public CS_BillingVerify() { }
    };

    public class SC_BillingVerify : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Granted products and verify results arrive as separate collections, and both exist on a
        /// freshly constructed response.
        /// </summary>
        public List<ProductInfo> productList = new List<ProductInfo>();     // 지급된 상품
        public BillingVerifyResults billingVerifyResults = new BillingVerifyResults();

        public SC_BillingVerify() { }
    };

    /// <summary>
    /// 검증된 스토어 상품들 (itemId = 상품 이름)
    /// </summary>
    public class BillingVerifyResults
    {
        /// <summary>
        /// Starts empty, so a verify with nothing approved reads as an empty list rather than null.
        /// </summary>
        public List<BillingVerifyResult> results = new List<BillingVerifyResult>();
    };

    //------------------------------------------------------------------------
    // 프리미엄 상품
    //------------------------------------------------------------------------
    public class CS_GetPremiumProductList : CSPacket
    {
        public CS_GetPremiumProductList() { }
    };

    public class SC_GetPremiumProductList : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Products on offer and products already owned come as two separate lists.
        /// </summary>
        public List<PremiumProductInfo> m_ProductList = new List<PremiumProductInfo>();
        public List<PremiumOwnedInfo> m_OwnedList = new List<PremiumOwnedInfo>();

        public SC_GetPremiumProductList() { }
    };

    public class SC_ForcePayProductPay : SCPacket
    {
        /// <summary>
        /// Carries only error_info.
        /// </summary>
        public ErrorInfo error_info = new ErrorInfo();

        public SC_ForcePayProductPay() { }
    };
}
