/*
 * Connection states; DTItem itself assigns only Connected and Disconnected.
 */
namespace ObjectModel
{
	/// <summary>DTStatus
	/// </summary>
	public enum DTStatus
	{
		Stop = 0,
		Disconnected = 1,
		Connected = 2,
		Working = 3,
	}
}
