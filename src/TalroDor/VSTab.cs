/*
 * Two tab values, Welcome and RateSettings, numbered 0 and 1.
 */
namespace TalroDor
{
	public enum VSTab
	{
		Welcome = 0,
		RateSettings = 1,
	}
}
