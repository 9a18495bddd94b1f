/*
 * Scales the current suit uniformly to _targetScale while the skill is active and back to 1
 * afterward, both through the same eased coroutine.
 */
using UnityEngine;
using System.Collections;

public class Shrink : Skill
{
    public float _targetScale;
    public float _additionalDamage;
    public float _shrinkDuration = 1f;
    public float _shrinkSpeed = 4f;

    public override void Activate()
    {
        base.Activate();
        Vector3 targetScale = new Vector3(_targetScale, _targetScale, _targetScale);
        StartCoroutine(SetScale(targetScale));
    }


    public override void Deactivate()
    {
        base.Deactivate();
        Vector3 targetScale = new Vector3(1, 1, 1);
        StartCoroutine(SetScale(targetScale));
    }


    private IEnumerator SetScale(Vector3 targetScale)
    {
        float time = 0;

        while (time < _shrinkDuration)
        {
            time += Time.deltaTime / _shrinkDuration;
            // With the defaults, time grows by deltaTime, the factor time × 4 reaches the target
            // after about 0.25 s, and the loop stops after 1 s. Before that, each step eases out
            // from the current scale.
            pSuitObject.transform.localScale = Vector3.Lerp(pSuitObject.transform.localScale, targetScale, time * _shrinkSpeed);
            yield return null;
        }
    }
}
