/// <summary>
/// The kind of vehicle a SkinnableVehicle is.
/// </summary>
public enum VehicleCategory
{
    AirCraft
}
