//VehicleController only keeps the unit; no member is read
public enum SpeedType
{
}
