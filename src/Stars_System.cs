/*
 * Creates a 13-entry bool array at Start, with every entry false.
 */
using UnityEngine;

public class Stars_System : MonoBehaviour
{
    private bool[] _levelStars;

    private void Start()
    {
        _levelStars = new bool[13];
    }
}
