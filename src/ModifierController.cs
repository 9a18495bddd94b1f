using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Starts the modifiers mystery boxes and EMP missiles give and answers which are active. Kept
/// across scene loads; the modifiers themselves live in the level and end with it.
/// </summary>
public class ModifierController : MonoBase
{
    private List<Modifier> mActiveModifiers = new List<Modifier>();

    private static ModifierController mInstance;
    public static ModifierController pInstance
    {
        get { return mInstance; }
    }

    void Awake()
    {
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        Modifier._onActivateModifier += Handle_onActivateModifier;
        Modifier._onDeactivateModifier += Handle_onDeactivateModifier;
        Player._onPlayerDeath += Handle_onPlayerDeath;
        SceneMonitor._onSceneLoaded += Handle_onSceneLoaded;
    }

    void OnDisable()
    {
        Modifier._onActivateModifier -= Handle_onActivateModifier;
        Modifier._onDeactivateModifier -= Handle_onDeactivateModifier;
        Player._onPlayerDeath -= Handle_onPlayerDeath;
        SceneMonitor._onSceneLoaded -= Handle_onSceneLoaded;
    }

    public bool HasActiveModifier(ModifierType type)
    {
        Modifier modifier;
        return HasActiveModifier(type, out modifier);
    }

    /// <summary>
    /// Gives the first active modifier of that type, the oldest when several are active.
    /// </summary>
    public bool HasActiveModifier(ModifierType type, out Modifier modifier)
    {
        modifier = mActiveModifiers.Find(x => x._type == type);
        return modifier != null;
    }

    /// <summary>
    /// What a mystery box gives: a modifier that activates on collect starts now; any other goes
    /// into the inventory, _count of item _itemID.
    /// </summary>
    public void ProcessModifier(Modifier modifier)
    {
        if (modifier._activatesOnCollect)
        {
            Activate(modifier);
        }
        else
        {
            InventoryManager.pInstance.AddItem(modifier._itemID, modifier._count);
        }
    }

    /// <summary>
    /// Loads a modifier prefab by Resources path and starts it.
    /// </summary>
    public void ActivateModifier(string resPath)
    {
        GameObject prefab = Resources.Load<GameObject>(resPath);
        Activate(prefab.GetComponent<Modifier>());
    }

    /// <summary>
    /// A modifier is ignored while an active one lists its type in _ignoreList (e.g. a magnet that
    /// lists Magnet ignores a second magnet). Otherwise a copy of the prefab starts, under the
    /// modifier's pParentTransform when it names one (the magnet's field follows the player).
    /// </summary>
    private void Activate(Modifier modifierPrefab)
    {
        foreach (Modifier activeModifier in mActiveModifiers)
        {
            if (activeModifier._ignoreList != null && activeModifier._ignoreList.Exists(x => x._type == modifierPrefab._type))
            {
                AvDebug.Log("Modifier " + modifierPrefab._name + " ignored while " + activeModifier._name + " is active");
                return;
            }
        }

        Modifier modifier = Instantiate(modifierPrefab);
        Transform parent = modifier.pParentTransform;
        if (parent != null)
        {
            modifier.transform.parent = parent;
            modifier.transform.localPosition = Vector3.zero;
        }
        modifier.Activate();
    }

    private void Handle_onActivateModifier(Modifier modifier)
    {
        mActiveModifiers.Add(modifier);
    }

    private void Handle_onDeactivateModifier(Modifier modifier)
    {
        mActiveModifiers.Remove(modifier);
    }

    private void Handle_onPlayerDeath()
    {
        // Deactivate removes each from the list, so this walks a copy.
        List<Modifier> expiring = mActiveModifiers.FindAll(x => x._expiresOnDeath);
        foreach (Modifier modifier in expiring)
        {
            modifier.Deactivate();
        }
    }

    private void Handle_onSceneLoaded(string sceneName)
    {
        // Modifiers still running when their level unloads are destroyed without deactivating.
        mActiveModifiers.Clear();
    }
}
