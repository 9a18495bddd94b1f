using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps layers of background elements drifting past along -z at their own share of the game speed,
/// and swaps the backdrop for the next one after each wormhole.
/// </summary>
public class BgController : MonoBase
{
    /// <summary>
    /// One band of elements at a depth: _numElements of them alive at once, spread along z at the
    /// start and refilled at the far end whenever one leaves at the boundary.
    /// </summary>
    [System.Serializable]
    public class BgLayer
    {
        public BgElement[] _elements;
        public int _numElements;
        public float _depth;
        public float _speed;
        public MinMax _rangeY;
        public MinMax _rangeZ;

        private BgController mController;
        private List<BgElement> mActiveElements = new List<BgElement>();

        public void Init(BgController controller)
        {
            mController = controller;
            for (int i = 0; i < _numElements; i++)
            {
                SpawnElement(_rangeZ.GetRandom());
            }
        }

        public void Update(float gameSpeed)
        {
            Vector3 disp = new Vector3(0.0f, 0.0f, -_speed * gameSpeed * Time.deltaTime);
            foreach (BgElement element in mActiveElements)
            {
                element.transform.position += disp;
            }
        }

        public void OnElementDestroyed(BgElement element)
        {
            mActiveElements.Remove(element);
            SpawnElement(_rangeZ._MaxValue);
        }

        private void SpawnElement(float z)
        {
            BgElement prefab = _elements[Random.Range(0, _elements.Length)];
            Vector3 position = new Vector3(_depth + prefab._xOffset, _rangeY.GetRandom(), z);

            GameObject elementObj = Instantiate(prefab.gameObject, position, prefab.transform.rotation);
            elementObj.transform.parent = mController.transform;

            BgElement element = elementObj.GetComponent<BgElement>();
            element.Init(this, mController._camera);
            mActiveElements.Add(element);
        }
    }

    public Camera _camera;
    public MeshRenderer _bgRenderer;
    public Material[] _backgrounds;
    public List<BgLayer> _layers;

    private int mCurrentBackground;

    private void Start()
    {
        foreach (BgLayer layer in _layers)
        {
            layer.Init(this);
        }
    }

    private void Update()
    {
        float gameSpeed = GameManager.pInstance.pLevelManager.pCurrentGameSpeed;
        foreach (BgLayer layer in _layers)
        {
            layer.Update(gameSpeed);
        }
    }

    /// <summary>
    /// Moves to the next backdrop, keeping the colour (and so the alpha a transition is fading).
    /// </summary>
    public void SetNewBackground()
    {
        mCurrentBackground = (mCurrentBackground + 1) % _backgrounds.Length;

        Color color = _bgRenderer.material.color;
        _bgRenderer.material = _backgrounds[mCurrentBackground];
        _bgRenderer.material.color = color;
    }
}
