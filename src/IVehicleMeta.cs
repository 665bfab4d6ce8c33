/// <summary>
/// A vehicle's name, price, purchase state and stats.
/// </summary>
public interface IVehicleMeta
{
    string Name { get; }
    int PriceTag { get; }
    bool IsPurchased { get; set; }
    float Speed { get; }
    float Control { get; }
    float Acceleration { get; }
}
