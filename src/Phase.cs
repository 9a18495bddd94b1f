/*
 * Fades the current suit's material alpha toward _phaseTransparency on activation and back to
 * opaque on deactivation, each through the same coroutine.
 */
using UnityEngine;
using System.Collections;

public class Phase : Skill
{
    public float _speedChangeValue;
    public float _phaseTransparency = 0.5f;
    public float _phaseChangeDuration = 0.5f;
    public float _phaseChangeSpeed = 4f;
    

    public override void Activate()
    {
        base.Activate();
        StartCoroutine(SetTransparency(_phaseTransparency));
    }

    public override void Deactivate()
    {
        base.Deactivate();
        StartCoroutine(SetTransparency(1f));
    }


    private IEnumerator SetTransparency(float alphaValue)
    {
        float time = 0;

        while (time < _phaseChangeDuration)
        {
            time += Time.deltaTime / _phaseChangeDuration;
            Color currentMaterialColor = pSuitObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color;
            // Lerps from the current colour toward white with the target alpha. With the defaults,
            // time grows by 2 × deltaTime, the factor time × 4 reaches the target after about
            // 0.125 s, and the loop ends at 0.25 s.
            Color targetColor = Color.Lerp(currentMaterialColor, new Color(1f, 1f, 1f, alphaValue), time * _phaseChangeSpeed);
            pSuitObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = targetColor;
            yield return null;
        }
    }
}
