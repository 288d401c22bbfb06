public class CarConfig
{
	/// <summary>
	/// The stored gas source: the pedal, or the throttle strip dragged through its stages.
	/// </summary>
	public enum GasType
	{
		Padel = 0,
		Throttle = 1
	}
}
