/*
 * Holds the player and enemy stats in one scene object that other scripts reach through a static
 * accessor. The accessor returns whichever instance ran Awake last.
 */
using UnityEngine;

public class Stats : MonoBehaviour
{
    public int p_life=100;
    public int p_atk = 20;
    public int p_def = 20;
    public float p_spd = 1.5f;

    public int e_life = 100;
    public int e_atk = 20;
    public int e_def = 20;
    public float e_spd = 1.5f;

    public static Stats instance;
    private void Awake()
    {
        // Awake runs before Start, so scripts that call GetInstance in Start find it already set.
        instance = this;
    }
    // Update is called once per frame
    void Update()
    {
    }
    public static Stats GetInstance()
    {
        return instance;
    }
}
