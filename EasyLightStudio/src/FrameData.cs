/*
 * Holds one frame record: integer header and audio fields, plus padding and data byte buffers
 * whose fixed sizes are set in the constructor.
 */
namespace EasyLightStudio
{
    public class FrameData
    {
        public int n_frames;
        public int i_frame;
        public int duration_us;
        public int audio_start_frame;
        public int audio_total_frame;
        public int audio_byte_length;
        public int gpio_status;
        public int Mode;
        public int Len1;
        public int Len2;
        public int Len3;
        public byte[] Data;
        public byte[] Padding;

        /// <summary>
        /// Both buffers start zero-filled, so unset bytes read as zero.
        /// </summary>
        public FrameData()
        {
            Padding = new byte[212];
            Data = new byte[11520];
        }
    }
}
