namespace BelmeLia
{
    public class LOG_SOCIAL_RECOMMENDFRIEND : LOG_HEADER
    {
        /// <summary>
        /// Only this id and the header's Now are sent.
        /// </summary>
        public string RecommendUserID;  //설치시 추천 받은 프렌드의 아이디
    }//LOG_SOCIAL_RECOMMENDFRIEND

}
