using UnityEngine;

//--------------------------------------------
// Moving Object class (It can be platform or world scrolling obstacle block)
//--------------------------------------------
public class MovingObject : MonoBase
{
    public float _speed;
    public bool _scaleWithGameSpeed;
    /// <summary>
    /// Direction is normalized before use, so only speed sets how far it moves.
    /// </summary>
    public Vector3 _moveDirection = new Vector3(0.0f, 0.0f, -1.0f);

    //--------------------------------------------
    // Update
    //--------------------------------------------
    private void Update()
    {
        float speed = _speed;

        // Check if there's level manager. Some platforms will spawn this object w/o level manager during prefechting.
        if (GameManager.pInstance.pLevelManager)
        {
            speed *= (_scaleWithGameSpeed) ? GameManager.pInstance.pLevelManager.pCurrentGameSpeed : 1.0f;
        }

        // Frame-rate independent. Example: speed 10 at 0.5 game speed moves 5 units per second
        // along the direction.
        Vector3 disp = speed * Time.deltaTime * _moveDirection.normalized;
        transform.position += disp;
    }
}
