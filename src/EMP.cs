/// <summary>
/// Modifier holding speed-reduction and energy-drain percentages, with an empty ProcessEffect
/// override.
/// </summary>
public class EMP : Modifier
{
    public float _speedReductionPercent;
    public float _energyDrainPercent;

    protected override void ProcessEffect()
    {

    }

}
