using UnityEngine;

/// <summary>
/// Holds no state or behaviour; it only exists as a component.
/// </summary>
public class CreateCharacter_Nickname : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
