/*
 * Keeps an image as a pinned byte array in GDI+ pixel order and exposes a System.Drawing Bitmap
 * over that same memory. With alpha each pixel takes 4 bytes; without alpha it takes 3 bytes, and
 * each row is padded to a multiple of 4. Pixel accessors, fills, clipped copies and Clone all work
 * on the array directly. On Mono the Bitmap getter rebuilds or refreshes a wrapper instead.
 * Writers call SyncCopy so that the separate 32-bit copy used without alpha stays in step with the
 * array.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace EasyLightStudio
{

    // C'est une bitmap convertisable en tableau de bytes. Il y a deux formats: Alpha (32 bits) (4* X) et non alpha (24 bits) (3*X)
    public class DirectBitmap : IDisposable
    {
        // libgdiplus (Mono) does not keep a Bitmap over user memory in step with that memory: a
        // 32bppArgb one is copied on its first draw and later changes of Bits never show, and a
        // 24bppRgb one can neither be drawn nor drawn into. So on Mono, Bitmap hands out a new
        // 32bppArgb wrapper at each read (alpha), or a 32bppRgb copy in its own memory (no alpha):
        // Bits is copied into it when Bitmap is read and back from it when Bits is read (GetPixel
        // does not). The methods here keep the copy in step when they write; bytes written into
        // the Bits array by others hold until Bits is read again, so Bitmap is read before that.
        private static readonly bool m_Mono = Type.GetType("Mono.Runtime") != null;
        /// <summary>
        /// Bitmap over the pinned Bits memory. On Mono with alpha the Bitmap getter disposes it and
        /// replaces it at every read, so a reference handed out earlier is disposed by the next
        /// read.
        /// </summary>
        private Bitmap m_Bitmap;
        private Byte[] m_Bits;
        /// <summary>
        /// Created on the first Bitmap read on Mono without alpha and null in every other case;
        /// each sync path skips its work while it is null.
        /// </summary>
        private Bitmap m_Copy;
        /// <summary>
        /// Packed at 4 bytes per pixel, Width*4 per row with no padding, and pinned through
        /// m_CopyHandle for as long as m_Copy lives.
        /// </summary>
        private Byte[] m_CopyBits;
        private GCHandle m_CopyHandle;

        public Bitmap Bitmap
        {
            get
            {
                if (m_Mono && Alpha)
                {
                    m_Bitmap.Dispose();
                    m_Bitmap = new Bitmap(Width, Height, Stride, PixelFormat.Format32bppArgb, BitsHandle.AddrOfPinnedObject());
                }
                else if (m_Mono)
                {
                    if (m_Copy == null)
                    {
                        m_CopyBits = new Byte[Width * 4 * Height];
                        m_CopyHandle = GCHandle.Alloc(m_CopyBits, GCHandleType.Pinned);
                        m_Copy = new Bitmap(Width, Height, Width * 4, PixelFormat.Format32bppRgb, m_CopyHandle.AddrOfPinnedObject());
                    }
                    // Refreshed at every read, so pixels written straight into m_Bits since the
                    // last read reach the copy.
                    SyncCopy(true);
                    return m_Copy;
                }
                return m_Bitmap;
            }
            private set { m_Bitmap = value; }
        }

        public Byte[] Bits
        {
            get
            {
                // Pulls back anything drawn into the copy before the array is handed out; with no
                // copy this does nothing.
                SyncCopy(false);
                return m_Bits;
            }
            private set { m_Bits = value; }
        }

        // Copies Bits into the 32bppRgb copy (toCopy) or back; nothing without a copy. The copy's
        // fourth byte is set to 255: libgdiplus draws a 32bppRgb source with it as alpha.
        private void SyncCopy(bool toCopy)
        {
            if (m_Copy == null) return;
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    // i walks the padded 3-byte layout and c walks the packed 4-byte copy; e.g.
                    // Width 5 (Stride 16), x=2, y=1 gives i=16+6=22 and c=4*(5+2)=28.
                    int i = y * Stride + 3 * x;
                    int c = 4 * (y * Width + x);
                    for (int k = 0; k < 3; k++)
                    {
                        if (toCopy) m_CopyBits[c + k] = m_Bits[i + k];
                        else m_Bits[i + k] = m_CopyBits[c + k];
                    }
                    // Set only when filling the copy, because the 3-byte layout has no place for a
                    // fourth byte.
                    if (toCopy) m_CopyBits[c + 3] = 255;
                }
            }
        }
        public bool Disposed { get; private set; }
        public int Height { get; private set; }
        public int Width { get; private set; }
        public bool Alpha { get; private set; }
        public int Stride { get; private set; }

        /// <summary>
        /// Pins Bits so the GC cannot move the array the Bitmap points at; it is freed only in
        /// Dispose(true).
        /// </summary>
        protected GCHandle BitsHandle { get; private set; }

        public DirectBitmap(int width, int height, bool alpha)
        {
            Alpha = alpha;
            if (alpha)
            {
                Width = width;
                Height = height;
                // Needs no padding, because 4 bytes per pixel always keeps a row at a multiple of
                // 4.
                Stride = width*4;
                Bits = new Byte[Stride * Height];
                BitsHandle = GCHandle.Alloc(Bits, GCHandleType.Pinned);
                Bitmap = new Bitmap(Width, Height, Stride, PixelFormat.Format32bppArgb, BitsHandle.AddrOfPinnedObject());
            }
            else
            {
                Width = width;
                Height = height;
                // Rounds each row up to a multiple of 4 bytes, as GDI+ strides require; width 5
                // gives 15 bytes, (15+3)/4=4, Stride 16, so one pad byte per row.
                Stride = 4 * ((width * 3 + 3) / 4);
                Bits = new Byte[Stride * height];
                BitsHandle = GCHandle.Alloc(Bits, GCHandleType.Pinned);
                Bitmap = new Bitmap(Width, Height, Stride, PixelFormat.Format24bppRgb, BitsHandle.AddrOfPinnedObject());
            }
        }

        public void SetAlpha(int x, int y, Byte alpha)
        {
            if (!Alpha) return;
            // Callers must pass x and y inside the image, because this method does not clip. The
            // alpha value is byte 3 of the pixel's B,G,R,A quadruple.
            m_Bits[4 * x + y * Stride + 3] = alpha;
        }

        public Byte GetAlpha(int x, int y)
        {
            if (!Alpha) return 0;
            return m_Bits[4*x + y*Stride + 3];
        }

        public void SetPixel(int x, int y, Color colour)
        {
            // Points outside the image are dropped without error.
            if (x < 0 || y < 0) return;
            if (x >= Width || y >= Height) return;
            if (Alpha)
            {
                int index = 4*x + y*Stride;
                // Memory order is B,G,R,A, the layout GDI+ uses for 32bppArgb.
                m_Bits[index++] = colour.B;
                m_Bits[index++] = colour.G;
                m_Bits[index++] = colour.R;
                m_Bits[index] = colour.A;
            }
            else
            {
                int index = 3 * x + y*Stride;
                m_Bits[index++] = colour.B;
                m_Bits[index++] = colour.G;
                m_Bits[index] = colour.R;
                // Writes the copy as well, so the pixel shows on the next draw without waiting for
                // a Bitmap read.
                if (m_Copy != null)
                {
                    index = 4 * (y * Width + x);
                    m_CopyBits[index++] = colour.B;
                    m_CopyBits[index++] = colour.G;
                    m_CopyBits[index] = colour.R;
                }
            }
        }

        public Color GetPixel(int x, int y)
        {
            // Points outside the image read as opaque black.
            if (x < 0 || y < 0) return Color.Black;
            if (x >= Width || y >= Height) return Color.Black;

            if (Alpha)
            {
                int index = 4 * x + y * Stride;
                Byte B = m_Bits[index++];
                Byte G = m_Bits[index++];
                Byte R = m_Bits[index++];
                Byte A = m_Bits[index];
                return Color.FromArgb(A, R, G, B);
            }
            else
            {
                int index = 3 * x + y * Stride;
                Byte B = m_Bits[index++];
                Byte G = m_Bits[index++];
                Byte R = m_Bits[index];
                // The 3-byte format stores no alpha, so FromArgb(R,G,B) returns the colour opaque
                // (A=255).
                return Color.FromArgb(R, G, B);
            }
        }

        /// <summary>
        /// Returns the pixel's channels in the order the rgb_order constant names; e.g.
        /// RGB_ORDER_GRB gives c1=G, c2=R, c3=B. Points outside the image, or an rgb_order that
        /// matches none of the six cases, give all zeros.
        /// </summary>
        public void GetColorChannels(int x, int y, int rgb_order, out Byte c1, out Byte c2, out Byte c3)
        {
            if (x < 0 || y < 0)
            {
                c1 = 0; c2 = 0; c3 = 0;
                return;
            }
            if (x >= Width || y >= Height)
            {
                c1 = 0; c2 = 0; c3 = 0;
                return;
            }

            Color tmp = GetPixel(x, y);
            c1 = 0; c2 = 0; c3 = 0;

            switch(rgb_order)
            {
                case Globals.RGB_ORDER_RGB:
                    c1 = tmp.R; c2 = tmp.G; c3 = tmp.B;
                    break;
                case Globals.RGB_ORDER_RBG:
                    c1 = tmp.R; c2 = tmp.B; c3 = tmp.G;
                    break;
                case Globals.RGB_ORDER_GRB:
                    c1 = tmp.G; c2 = tmp.R; c3 = tmp.B;
                    break;
                case Globals.RGB_ORDER_GBR:
                    c1 = tmp.G; c2 = tmp.B; c3 = tmp.R;
                    break;
                case Globals.RGB_ORDER_BRG:
                    c1 = tmp.B; c2 = tmp.R; c3 = tmp.G;
                    break;
                case Globals.RGB_ORDER_BGR:
                    c1 = tmp.B; c2 = tmp.G; c3 = tmp.R;
                    break;
            }
        }

        /// <summary>
        /// Uses the same mapping without its own bounds test; outside the image GetPixel returns
        /// black, which still gives zeros.
        /// </summary>
        public void GetColorChannelsFast(Point p, int rgb_order, out Byte c1, out Byte c2, out Byte c3)
        {
            Color tmp = GetPixel(p.X, p.Y);
            c1 = 0; c2 = 0; c3 = 0;

            switch(rgb_order)
            {
                case Globals.RGB_ORDER_RGB:
                    c1 = tmp.R; c2 = tmp.G; c3 = tmp.B;
                    break;
                case Globals.RGB_ORDER_RBG:
                    c1 = tmp.R; c2 = tmp.B; c3 = tmp.G;
                    break;
                case Globals.RGB_ORDER_GRB:
                    c1 = tmp.G; c2 = tmp.R; c3 = tmp.B;
                    break;
                case Globals.RGB_ORDER_GBR:
                    c1 = tmp.G; c2 = tmp.B; c3 = tmp.R;
                    break;
                case Globals.RGB_ORDER_BRG:
                    c1 = tmp.B; c2 = tmp.R; c3 = tmp.G;
                    break;
                case Globals.RGB_ORDER_BGR:
                    c1 = tmp.B; c2 = tmp.G; c3 = tmp.R;
                    break;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Disposed makes a second call return at once, so the handles are never freed twice.
            if (Disposed) return;
            if (disposing)
            {
                // On Mono with alpha this is the latest wrapper made by the Bitmap getter.
                m_Bitmap.Dispose();
                BitsHandle.Free();
                if (m_Copy != null)
                {
                    m_Copy.Dispose();
                    m_CopyHandle.Free();
                }
            }
            Disposed = true;
        }

        ~DirectBitmap()
        {
            Dispose(false);
        }

        public void SetBlack()
        {
            // Reading the Bits property syncs from the copy first; the whole array, padding
            // included, is then zeroed and pushed back to the copy.
            int byteslength = Bits.Length;;
            for (int i = 0 ; i < byteslength; i++)
            {
                m_Bits[i] = 0;
            }
            SyncCopy(true);
        }
        
        public void SetBackgroundColor(Color colour)
        {
            int index;
            // Alpha images never get a Mono copy, so this branch needs no SyncCopy.
            if (Alpha)
            {
                int y;
                for (y = 0; y < Height; y++)
                {
                    int x;
                    for (x = 0; x < Width; x++)
                    {
                         index = 4*x + y*Stride;
                          m_Bits[index++] = colour.B;
                          m_Bits[index++] = colour.G;
                          m_Bits[index++] = colour.R;
                          m_Bits[index] = colour.A;
                    }
                }
            }
            else
            {
                int y;
                for (y = 0; y < Height; y++)
                {
                    int x;
                    for (x = 0; x < Width; x++)
                    {
                        index = 3 * x + y*Stride;
                         m_Bits[index++] = colour.B;
                        m_Bits[index++] = colour.G;
                         m_Bits[index] = colour.R;
                    }
                }
                // Pushes the new colour into the Mono copy, if one exists.
                SyncCopy(true);
            }
        }

        public void SetBlackNoAlpha()
        {
            // set to black without modifying alpha
            if (!Alpha)
            {
                SetBlack();
                return;
            }
            int byteslength = Bits.Length;;
            // Steps over whole B,G,R,A quadruples. With alpha, Stride is Width*4, so the array has
            // no padding and every fourth byte is alpha.
            for (int i = 0 ; i < byteslength; i+=4)
            {
                m_Bits[i] = 0;
                m_Bits[i+1] = 0;
                m_Bits[i+2] = 0;
                // let alpha intact
            }
        }

        // copie src dans this à partir de 'off_x' et 'off_y'
        public void CopyImageWithAlpha(DirectBitmap src, int off_x, int off_y)
        {
            // Both images must have alpha or nothing is copied; all four bytes are copied as they
            // are, with no blending.
            if (!Alpha||!src.Alpha) return;

            int src_step = 4;
            int dst_step = 4;

            int left;
            int src_x_left;
            int count_x; // nb de pixels
            // Clips the source to this image. With off_x >= 0 the copy starts at column off_x and
            // covers at most the space left; with off_x < 0 the first -off_x source columns are
            // skipped. Rows are clipped the same way below.
            if (off_x >= 0)
            {
                count_x = Width - off_x;
                if (count_x > src.Width) count_x = src.Width;
                left = off_x;
                src_x_left = 0;
            }
            else
            {
                // E.g. off_x=-3, src.Width=10, Width=5 gives count_x=7 clipped to 5, left=0,
                // src_x_left=3. A count of zero or less, as when off_x >= Width, makes the loops
                // copy nothing.
                count_x = src.Width + off_x;
                left = 0;
                if (count_x > Width) count_x = Width;
                src_x_left = -off_x;
            }

            int top;
            int src_y_top;
            int count_y; // nb lignes
            
            if (off_y >= 0)
            {
                count_y = Height - off_y;
                if (count_y > src.Height) count_y = src.Height;
                top = off_y;
                src_y_top = 0;
            }
            else
            {
                count_y = src.Height + off_y;
                top = 0;
                if (count_y > Height) count_y = Height;
                src_y_top = -off_y;
            }
    
            int src_index;
            int dst_index;

            int y; // ligne
            int x; // col 
            for(y = 0; y < count_y; y++)
            {
                for(x = 0; x < count_x; x++)
                {
                    // debut de la ligne
                    src_index = src.Stride * (src_y_top+ y) + src_step*(src_x_left+x);
                    dst_index = Stride * (top + y) + dst_step*(left+x);
                    m_Bits[dst_index] = src.m_Bits[src_index];
                    m_Bits[dst_index+1] = src.m_Bits[src_index+1];
                    m_Bits[dst_index+2] = src.m_Bits[src_index+2];
                    m_Bits[dst_index+3] = src.m_Bits[src_index+3];
                }
            }
        }
        
        public void CopyImageNoAlpha(DirectBitmap src, int off_x, int off_y)
        {
            // Pulls anything drawn into either Mono copy back into m_Bits before copying; each
            // call does nothing without a copy.
            SyncCopy(false);
            src.SyncCopy(false);
            // The steps differ per image, so this copies between the 3-byte and 4-byte layouts in
            // either direction; only B, G and R move.
            int src_step = src.Alpha ? 4 : 3;
            int dst_step = Alpha ? 4 : 3;

            int left;
            int src_x_left;
            int count_x; // nb de pixels
            if (off_x >= 0)
            {
                count_x = Width - off_x;
                if (count_x > src.Width) count_x = src.Width;
                left = off_x;
                src_x_left = 0;
            }
            else
            {
                count_x = src.Width + off_x;
                left = 0;
                if (count_x > Width) count_x = Width;
                src_x_left = -off_x;
            }

            int top;
            int src_y_top;
            int count_y; // nb lignes
            
            if (off_y >= 0)
            {
                count_y = Height - off_y;
                if (count_y > src.Height) count_y = src.Height;
                top = off_y;
                src_y_top = 0;
            }
            else
            {
                count_y = src.Height + off_y;
                top = 0;
                if (count_y > Height) count_y = Height;
                src_y_top = -off_y;
            }
    
            int src_index;
            int dst_index;

            int y; // ligne
            int x; // col 
            for(y = 0; y < count_y; y++)
            {
                for(x = 0; x < count_x; x++)
                {
                    // debut de la ligne
                    src_index = src.Stride * (src_y_top+ y) + src_step*(src_x_left+x);
                    dst_index = Stride * (top + y) + dst_step*(left+x);
                    m_Bits[dst_index] = src.m_Bits[src_index];
                    m_Bits[dst_index+1] = src.m_Bits[src_index+1];
                    m_Bits[dst_index+2] = src.m_Bits[src_index+2];
                    // dst's 4th channel (if alpha) is left untouched
                }
            }
            // Pushes the result into this image's copy, if it has one.
            SyncCopy(true);
        }

        // clonage de l'image
        public DirectBitmap Clone()
        {
            // dest starts with no Mono copy; its first Bitmap read builds one from the copied
            // bytes.
            DirectBitmap dest = new DirectBitmap(Width, Height, Alpha);
            // Reading Bits syncs this image from its copy first. Both arrays have the same length,
            // since dest has the same size and format.
            int byteslength = Bits.Length;

            int b;
            for(b = 0; b < byteslength; b++)
            {
                dest.m_Bits[b] = m_Bits[b];
            }
            return dest;
        }

    }
}
