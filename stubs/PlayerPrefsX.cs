// Stand-in for the community PlayerPrefsX script: only the bool members that the game calls,
// kept as PlayerPrefs ints (1 for true, 0 for false).
using UnityEngine;

public class PlayerPrefsX
{
    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }

    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }
}
