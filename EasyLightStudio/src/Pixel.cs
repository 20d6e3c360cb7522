/*
 * Ties an LED index to its Controller and Channel references.
 */
namespace EasyLightStudio
{
	public struct Pixel
	{
		public int iLED;
		public Controller Controller;
		public Channel Channel;
	}
}
