/*
 * Integer codes for the two device models: basic USB HID is 0 and USB HID with SD is 1.
 */
namespace IxleNex.XLight
{
    public static class XLightModels
    {
        public const int MODEL_BASIC_USBHID = 0;
        public const int MODEL_USBHID_SD = 1;
    }
}
