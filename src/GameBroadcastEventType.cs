/// <summary>
/// Eight broadcast kinds: four ways a survivor dies, four world events.
/// </summary>
public enum GameBroadcastEventType
{
    SurvivorBeKilledWithGunDown,
    SurvivorBeKilledWithExplosion,
    SurvivorDrowningBeKilledWithPoison,
    SurvivorDrowned,
    ACertainAreaIsFierceFighting,
    SuppliesHaveBeenPutToTheSafetyPoint,
    SupplyPlaneCrashedInACertainAreaALargeNumberOfScatteredSupplies,
    PoisonGasStartMoving,
}
