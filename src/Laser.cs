/*
 * A beam that stays on the player plus an offset and damages obstacles it touches. After Init, it
 * grows from a thin starting scale toward its full object and sprite scales.
 */
using UnityEngine;
using System.Collections;

public class Laser : MonoBehaviour
{
    private const float SCALING_SPEED = 2f;
    private const float TARGET_SCALE = 10f;
    private const float SCALING_DURATION = 2f;

    public float _damagePerSecond;
    public GameObject _laserSprite;
    public GameObject _streaksSprite;

    public Vector3 _beamOriginOffset;

    Vector3 mInitialObjScale = new Vector3(1f, 1f, 1f);
    Vector3 mTargetObjScale = new Vector3(1f, 1.4f, 18f);
    Vector3 mInitialSpriteScale = new Vector3(0.2f, 1f, 1f);
    Vector3 mTargetSpriteScale = new Vector3(1.8f, 1f, 1.2f);


    void Update()
    {
        transform.position = GameManager.pInstance.pLevelManager.pPlayerController.transform.position + _beamOriginOffset;
        if (_streaksSprite)
        {
            _streaksSprite.transform.localPosition = new Vector3(0, 0, 0.1f);
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag == "Obstacle")
        {
            // Applies damage per second times frame time on each frame of contact; the obstacle
            // must carry an Obstacle component.
            collision.gameObject.GetComponent<Obstacle>().TakeDamage(_damagePerSecond * Time.deltaTime);
        }
    }

    public void Init()
    {
        gameObject.transform.localScale = mInitialObjScale;
        _laserSprite.transform.localScale = mInitialSpriteScale;

        StartCoroutine(ScaleUp());
    }

    /// <summary>
    /// time grows by deltaTime / 2 each frame and the loop ends at 2, so it runs for about 4 s. The
    /// lerp factor time * 2 reaches 1, giving the exact target, after about 1 s. Before that,
    /// lerping from the current scale gives an ease-out.
    /// </summary>
    IEnumerator ScaleUp()
    {
        float time = 0;

        while (time < SCALING_DURATION)
        {
            time += Time.deltaTime / SCALING_DURATION;
            gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, mTargetObjScale, time * SCALING_SPEED);
            _laserSprite.transform.localScale = Vector3.Lerp(_laserSprite.transform.localScale, mTargetSpriteScale, time * SCALING_SPEED);
            yield return null;
        }
    }
}
