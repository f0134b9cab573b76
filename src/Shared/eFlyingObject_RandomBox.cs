/*
 * Two random box kinds with fixed values: NORMAL 0, PREMIUM 1.
 */
namespace Shared
{
	public enum eFlyingObject_RandomBox : int
	{
		NORMAL = 0,
		PREMIUM = 1,
	}
}
