/// <summary>
/// Five values: None plus the catch, hatchery, warehouse and homeland scenes.
/// </summary>
public enum GameScene
{
    None,
    CatchScene,
    HatcheryScene,
    WarehouseScene,
    HomelandScene
}
