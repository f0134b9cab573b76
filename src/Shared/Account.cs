/*
 * Defines account status codes and on/off switches for security, ciphering and compression, each
 * switch storing OFF as 0 and ON as 1.
 */
using UnityEngine;

namespace Shared
{
    public enum AccountStatCode
    {
        AWAIT = 0,
        ISSUED = 1,
        USAGE = 2,
        RESTRICTED = 10,
    }

    public enum SecurityCode
    {
        OFF = 0,
        ON = 1,
        
    }

    public enum CipherCode
    {
        OFF = 0,
        ON = 1,
    }
    
    public enum CompressCode
    {
        OFF = 0,
        ON = 1,
    }
}
