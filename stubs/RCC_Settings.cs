// Stand-in for RCC_Settings, the shared settings asset of the car-controller package that the game
// is built on: only the static Instance and the behaviour type that the game's scripts set.
public class RCC_Settings
{
    public enum BehaviorType
    {
        Simulator,
        Drift
    }

    public static readonly RCC_Settings Instance = new RCC_Settings();

    public BehaviorType behaviorType = BehaviorType.Simulator;
}
