/*
 * Wraps a WWW download result. IsError treats a missing request as failed, and Release disposes it
 * and drops the reference. ToString gives the error text, else the URL, else an empty string.
 */
using UnityEngine;

namespace Shared
{
    /// <summary>
    /// WebManager 가 돌려주는 다운로드 결과.
    /// </summary>
    public class WebResponse
    {
        WWW www;

        public WebResponse(WWW _www)
        {
            www = _www;
        }

        public bool IsError()
        {
            return www == null || www.error != null;
        }

        public WWW GetWWW()
        {
            return www;
        }

        public void Release()
        {
            if (www != null)
                www.Dispose();
            www = null;
        }

        public override string ToString()
        {
            return www == null ? string.Empty : (www.error ?? www.url);
        }
    }
}
