using System;

namespace Shared
{
    public class PackageProductInfo
    {
        public int m_ProductID;
        public byte m_PackageType; // 패키지 종류
        public int m_DispOrder; // 표시 순서
        public int m_Price;
        public int m_MaxProgressCnt; // 최대 진행도
        public int m_ProgressCnt; // 진행도
        /// <summary>
        /// The item list is kept as one raw string, and this class does not parse it.
        /// </summary>
        public string m_ItemList;
        public string m_CdnUri = string.Empty; // 패키지 이미지
        /// <summary>
        /// 0 means the package is for both genders; other values limit it to one gender.
        /// </summary>
        public byte m_GenderLimit; // 남,녀 패키지 여부 (default 0 - 남녀)
    }

    public class PremiumProductInfo
    {
        public int m_DispOrder; // 표시 순서
        public string m_ProductName = string.Empty; // 아이템 명
        public string m_CdnUri = string.Empty; // 패키지 이미지
    }

    public class PremiumOwnedInfo
    {
        public DateTime m_ExpireTime; // 만료 시간
        public string m_ProductName = string.Empty; // 아이템 명
    }
}
