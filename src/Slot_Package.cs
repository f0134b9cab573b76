/// <summary>
/// MonoBehaviour whose only method, SetPackage, is private and empty.
/// </summary>
public class Slot_Package : UnityEngine.MonoBehaviour
{
    private void SetPackage()
    {

    }
}
