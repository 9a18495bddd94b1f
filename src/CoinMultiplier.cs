/// <summary>
/// Modifier holding an integer multiplier; its ProcessEffect override is empty.
/// </summary>
public class CoinMultiplier : Modifier
{
    public int _multiplier;

    protected override void ProcessEffect()
    {

    }
}
