/*
 * WebClient subclass that applies one timeout, in milliseconds and 5000 by default, to every
 * request it creates.
 */
using System;
using System.Net;

namespace RalmeRa
{
    /// <summary>
    /// 延高WebClient的超时时间
    /// </summary>
    public class WebClientEx : WebClient
    {
        /// <summary>
        /// 超时时间
        /// </summary>
        public int Timeout { get; set; }

        public WebClientEx(int timeout=5000)
        {
            Timeout = timeout;
        }

        /// <summary>
        /// 重写 GetWebRequest
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            HttpWebRequest webRequest = (HttpWebRequest)base.GetWebRequest(address);
            // The same limit covers waiting for the response and each stream read or write.
            webRequest.Timeout = Timeout;
            webRequest.ReadWriteTimeout = Timeout;
            return webRequest;
        }

    }
}
