/// <summary>
/// Three speed classes, slow to fast, for grouping devices.
/// </summary>
public enum DeviceClass
{
	SlowDevice,
	MediumDevice,
	FastDevice
}
