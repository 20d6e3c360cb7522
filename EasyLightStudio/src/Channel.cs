/*
 * Holds one output channel's settings: its index, a maximum length, a numeric label, and an
 * untyped ArrayList of LEDs that starts empty.
 */
using System.Collections;
using System.Windows.Forms;

namespace EasyLightStudio
{
    //====================================================================================================
    public class Channel
    {
        public int ChannelIndex;
        public int MaxLength;
        public int Label;
        public ArrayList LEDs;

        /// <summary>
        /// Arguments come in the order length, label, channel index, unlike the field order.
        /// </summary>
        public Channel(int length, int label, int i_channel)
        {
            this.MaxLength = length;
            this.ChannelIndex = i_channel;
            this.Label = label;
            LEDs = new ArrayList();
        }
    }
    //====================================================================================================
}
