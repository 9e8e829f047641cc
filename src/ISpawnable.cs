/// <summary>
/// Marks an entry of a spawn list (SpawnableBase and its subclasses).
/// </summary>
public interface ISpawnable
{
}
