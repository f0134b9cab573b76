/*
 * Activates this object and swaps the target renderer's material by score: scores 10, 9, 8 and 7
 * use materials 0 to 3.
 */
using UnityEngine;

public class ChangeTarget_EF : MonoBehaviour {

    public Material[] material;

    public MeshRenderer target;

    void Start()
    {

    }

    public void ShowEF(int score)
    {
        if (score == 0) return;

        gameObject.SetActive(true);

        // Score 0 leaves the object untouched, while any other unlisted score activates it but
        // keeps the current material.
        switch (score)
        {
            case 10:
                target.material = material[0];
                break;
            case 9:
                target.material = material[1];
                break;
            case 8:
                target.material = material[2];
                break;
            case 7:
                target.material = material[3];
                break;
        }
    }
}
