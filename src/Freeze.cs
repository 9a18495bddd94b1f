/// <summary>
/// The speed reduction is a per-prefab inspector value serialized by Unity.
/// </summary>
public class Freeze : Modifier
{
    public float _speedReductionPercentage;

    protected override void ProcessEffect()
    {
    }
    
}
