/// <summary>
/// The refill amount is a per-prefab inspector value serialized by Unity.
/// </summary>
public class Health : Modifier
{
    public float _refillPercent;

    protected override void ProcessEffect()
    {
    }

}
