/*
 * The battle's clock. Units, skills and projectile paths step by DeltaTime, which is the frame's
 * time while the battle runs and 0 while it is paused, so a paused battle holds still.
 */
using UnityEngine;

public class BattleTimeManager
{
    private static BattleTimeManager _instance;

    private bool _paused;

    public static BattleTimeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BattleTimeManager();
            }
            return _instance;
        }
    }

    public float DeltaTime
    {
        get { return _paused ? 0f : Time.deltaTime; }
    }

    public bool Paused
    {
        get { return _paused; }
    }

    public void Pause()
    {
        _paused = true;
    }

    public void Resume()
    {
        _paused = false;
    }
}
