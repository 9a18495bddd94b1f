/*
 * Callback signatures for skill activation, deactivation, and progress updates with total and
 * elapsed time.
 */
using UnityEngine;

public class SkillDelegates
{
    public delegate void OnActivateSkill(Skill skill);
    public delegate void OnDeactivateSkill(Skill skill);
    public delegate void OnUpdateSkill(Skill skill, float totalDuration, float timeElapsed);

}
