/*
 * Describes reachability: none, over carrier data, or over a local network.
 */
namespace Shared
{
    public enum NetworkEnvType
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,

    }
}
