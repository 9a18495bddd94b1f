/*
 * At start, puts a random mystery box under each descendant transform and initialises it. Each
 * chosen list entry is then removed, so no entry is placed twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreBattlePickups : MonoBase {

    public List<MysteryBox> _pickupBoxes;
    private List<Transform> mPositions;

    void Start () {
        mPositions = new List<Transform>(GetComponentsInChildren<Transform>());
        mPositions.Remove(transform);
        foreach(Transform t in mPositions)
        {
            int pick = UnityEngine.Random.Range(0, _pickupBoxes.Count);
            GameObject box = Instantiate(_pickupBoxes[pick].gameObject);
            box.transform.parent = t;
            box.transform.localPosition = Vector3.zero;
            box.GetComponent<MysteryBox>().Init();
            _pickupBoxes.RemoveAt(pick);
        }
    }
}
