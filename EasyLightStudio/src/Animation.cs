/*
 * Keeps one animation's settings in fields and its frame pixels in a private temporary file. Each
 * frame takes one fixed-size block in the file, at the frame index times the project's frame size.
 * LoadBitmap and SaveBitmap copy a bitmap's Bits buffer from or to that block. Setting GPIO
 * rebuilds a five-character binary string. The finalizer closes the file and deletes it.
 */
using System.IO;

namespace EasyLightStudio
{
    class Animation
    {
        public enum AnimType
        {
            STATIC = 0,
            TEXT,
            RAINBOW,
            COLOR_CHANGE
        }
        public long Duration_us;
        public string Name;
        public int Frame_Duration_us;
        public int N_Frames;
        public int SoundIndex;
        private byte _GPIO;
        public byte GPIO
        { 
            get { return _GPIO; } 
            set 
            { _GPIO = value; FormatGPIO(); }
        }
         int width, height;

         int frame_data_size;
        public AnimType type;
        public bool has_param;
        public byte[] parameters;
        FileStream AnimFile;
        public string GPIO_Format;
          /// <summary>
          /// Writes bits 4 down to 0, highest bit first. For example, 0x13 (binary 10011) gives
          /// "10011". Bits above 0x10 do not appear.
          /// </summary>
          public void FormatGPIO()
          {
              GPIO_Format = "";

                  if ((_GPIO & 0x10) != 0)
                    GPIO_Format += "1"; else GPIO_Format += "0";
                  if ((_GPIO & 0x08) != 0)
                  GPIO_Format += "1"; else GPIO_Format += "0";
                  if ((_GPIO & 0x04) != 0)
                  GPIO_Format += "1"; else GPIO_Format += "0";
                  if ((_GPIO & 0x02) != 0)
                  GPIO_Format += "1"; else GPIO_Format += "0";
                  if ((_GPIO & 0x01) != 0)
                      GPIO_Format += "1"; else GPIO_Format += "0";
              
          }

        public Animation(Project p)
        {
            width = p.Width;
            height = p.Height;
            frame_data_size = p.FileFrameSize;
            SoundIndex = -1;
            // Assigning through the property rather than the field also sets GPIO_Format to
            // "00000".
            GPIO = 0x00;
            Frame_Duration_us = 0;
            N_Frames = 0;
            Duration_us = 0;
            Name = "noname";
            // FileShare.None keeps the file exclusive to this object while it is open.
            AnimFile = File.Open(Path.GetTempFileName(), FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
            
        }

        public void LoadBitmap(int i_frame, DirectBitmap bitmap)
        {
            // A frame's offset is i_frame times frame_data_size. For example, frame 3 with
            // 1200-byte frames starts at byte 3600.
            AnimFile.Seek(i_frame * frame_data_size, SeekOrigin.Begin);
            AnimFile.Read(bitmap.Bits, 0, frame_data_size);
        }

        public void SaveBitmap(int i_frame, DirectBitmap bitmap)
        {
            AnimFile.Seek(i_frame * frame_data_size, SeekOrigin.Begin);
            // Writing past the current end makes the file longer, so the first save of a new frame
            // grows it.
            AnimFile.Write(bitmap.Bits, 0, frame_data_size);
        }

        ~Animation()
        {
            // The stream is closed before the delete so that its open handle does not hold the
            // file.
            AnimFile.Close();
            File.Delete(AnimFile.Name);
        }

    }
}
