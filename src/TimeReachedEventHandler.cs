/*
 * Declares a callback type with no arguments and no return value.
 */
namespace com.honeywell.guardian.LocationDataService
{
	/// <summary>
	/// Handlers receive no data about which time was reached.
	/// </summary>
	public delegate void TimeReachedEventHandler();


}
