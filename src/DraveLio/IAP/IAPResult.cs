/*
 * Holds a store reply's response code, message and success flag behind IResult's getters, and
 * toJSONString writes those three values with LitJson into one object keyed Response, Message and
 * SUCC.
 */
using LitJson;

namespace DraveLio.IAP
{
    public class IAPResult : IResult
    {
        int Response;
        string Message;
        bool SUCC;

        public int getResponse()
        {
            return Response;
        }
        public string getMessage()
        {
            return Message;
        }
        public bool isSuccess()
        {
            return SUCC;
        }

        public string toJSONString()
        {
            JsonData jsonData = new JsonData();

            jsonData["Response"] = Response;
            jsonData["Message"] = Message;
            jsonData["SUCC"] = SUCC;

            return jsonData.ToJson();
        }
    }
}
