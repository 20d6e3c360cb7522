/*
 * Holds one frame record with integer header and sound fields, plus padding and data buffers
 * allocated zero-filled at fixed sizes.
 */
namespace EasyLightStudio
{
    public class FrameDataSMART
    {
        public int lastframe;
        public int duration;
        public int sound;
        public int soundstart;
        public int soundstop;
        public byte[] Padding;
        public byte[] Data;

        public FrameDataSMART()
        {
            Padding = new byte[492];
            Data = new byte[3072];
        }
    }
}
