/// <summary>
/// The spy tasks, in the row order of the spy task table (Data/SpyTask.xml); the master publishes
/// one by its index.
/// </summary>
public enum TaskIndex
{
    SpyFindRobber,
    SpyFindCop,
    DeadOnce,
    RestaurantVisite,
    BathroomGuard,
    PlaygroundVisite,
    LibraryVisite,
    LibraryGuard,
    RestaurantGuard
}
