/// <summary>
/// The speed change percent is a per-prefab inspector value serialized by Unity.
/// </summary>
public class GameSpeed : Modifier
{
    public float _speedChangePercent;

    protected override void ProcessEffect()
    {
    }

}
