/*
 * Declares delegate signatures for boss battle start, end and health updates, each receiving the
 * boss.
 */
using UnityEngine;

public class BossDelegates
{
    // Delegates.
    public delegate void OnBossBattleBegin( Boss boss );
    public delegate void OnBossBattleEnd( Boss boss );
    public delegate void OnBossHealthUpdate( Boss boss );
}
