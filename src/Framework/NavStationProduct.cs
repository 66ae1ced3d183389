/*
 * Each sub-product is one bit, and Combo, 15, is all four bits together.
 */
namespace Brarira.Framework
{
	public enum NavStationProduct
	{
		Tides = 1,
		Gps = 2,
		Planner = 4,
		Logbook = 8,
		Combo = 15
	}
}
