// Stand-in for the FS_ShadowSimple plug-in (a blob shadow cast under an object). No shadow is drawn here;
// the component keeps the values the game sets: enabled and the layers the shadow falls on.
using UnityEngine;

public class FS_ShadowSimple : MonoBehaviour
{
	public int layerMask = 1;
}
