/*
 * Defines a plain record of a stack and a message, and an exception that carries an integer error
 * code set after construction.
 */
using System;

namespace Shared
{
    public class CustomReport
    {
        public string stack;
        public string message;
    }

    public class UserException : Exception
    {
        private int m_iErr;

        public UserException(string message) : base(message)
        {
        }

        public int iErr
        {
            get { return m_iErr; }
            set { m_iErr = value; }
        }
    }
}
