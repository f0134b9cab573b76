/*
 * Indexes room status texts; COUNT is 4, the number of statuses.
 */
using UnityEngine;
using GALSATO;
using TORRALOR;

namespace Shared
{
    public enum RoomStatusTextType : int
    {
        MASTER,
        WAITING,
        READY,
        PLAY,
        COUNT
    }
}
