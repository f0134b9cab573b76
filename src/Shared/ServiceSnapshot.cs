/*
 * Pairs a service's ccu count with an activation flag.
 */
using UnityEngine;

namespace Shared
{
    public struct ServiceSnapshot
    {
        public int ccu;
        public bool activate;
    }

}
