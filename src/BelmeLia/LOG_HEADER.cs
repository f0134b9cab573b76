/*
 * Base class the log bodies derive from, sharing one timestamp field.
 */
using System;

namespace BelmeLia
{
    //Header 파일
    public class LOG_HEADER
    {
        /// <summary>
        /// Set in local time when the object is constructed, not when it is sent.
        /// </summary>
        public DateTime Now = DateTime.Now;
    }
}
