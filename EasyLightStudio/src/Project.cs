/*
 * Holds an LED layout project: a Width by Height grid, the controllers keyed by address, and the
 * list of animations with their frames. Each LED lives in three places that the add, insert and
 * remove methods keep in step: a point in its channel's ordered list, an entry in the MapLED cell,
 * and pixels in the bitmaps (alpha in FrameBitmap, a 3x3 block in LayoutBitmap). Open reads a
 * binary file into a temporary Project and copies its fields across only if the whole read
 * succeeded. Save writes the same layout back, parking any existing file as a backup until writing
 * ends. Create must run before any LED is placed, because it allocates the map and bitmaps those
 * methods index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace EasyLightStudio
{
    public class Project
    {
        /// <summary>
        /// An empty name makes Save return without writing anything; TryOpen sets it before calling
        /// Create, which leaves it alone.
        /// </summary>
        public string FileName = "";
        /// <summary>
        /// Index into Animations of the animation shown, or -1 for none, in which case
        /// RefreshFrameBitmap shows a black frame.
        /// </summary>
        public int i_Animation = -1;
        public int i_Frame = -1;
        /// <summary>
        /// Set true by CreateNew and cleared at the end of a successful TryOpen.
        /// </summary>
        public bool IsToSave = true;
        /// <summary>
        /// Holds Animation objects, cast back on every read.
        /// </summary>
        public ArrayList Animations;
        public bool IsToCompile;

        /// <summary>
        /// Written after the tag in every saved file. TryOpen accepts 6, 7 and 8: version 7 adds
        /// the animation parameter block and version 8 adds the IsSmart flag at the end.
        /// </summary>
        public int Version = 8;

        public int Width;
        public int Height;
        /// <summary>
        /// Byte length of one frame's raw data, set in Create. Save and TryOpen build their scratch
        /// bitmap with the same arguments as FileFrameBitmap, so each frame record in the file has
        /// this size.
        /// </summary>
        public int FileFrameSize;
        /// <summary>
        /// Composite frame; the LED methods set alpha 255 on cells holding an LED and 0 on cells
        /// they empty.
        /// </summary>
        public DirectBitmap FrameBitmap;
        /// <summary>
        /// Frame as stored in the current animation, loaded by RefreshFrameBitmap.
        /// </summary>
        public DirectBitmap FileFrameBitmap;
        /// <summary>
        /// Three times the grid in each direction: cell (x, y) becomes a 3x3 block centred on
        /// (3x+1, 3y+1).
        /// </summary>
        public DirectBitmap LayoutBitmap;
        /// <summary>
        /// Per-cell record of the controller, channel and position in that channel; iLED -1 marks
        /// an empty cell.
        /// </summary>
        public Pixel[,] MapLED;
        public Dictionary<int, Controller> ControllersMap; // address, controller. A dictionary to have access to controllers by direct search
        /// <summary>
        /// Controller whose ring is currently drawn LightGray; HighlightController restores it
        /// before choosing another.
        /// </summary>
        public Controller HighlightedController;
        // network
        public Dictionary<int, NetController> NetworkControllers;

        /// <summary>
        /// Reset to -1 by Create and copied by Open.
        /// </summary>
        public int SelectedControllerAddress;

        /// <summary>
        /// Stored as the last value of the file from version 8 on; older files load as false.
        /// </summary>
        public bool IsSmart;

        public Project()
        {
            // Starts as a 1x1 non-smart project so the maps and bitmaps exist before a size is
            // chosen or a file opened.
            CreateNew(1, 1, false);
        }

        /// <summary>
        /// Resets file-level state (version, name, flags) and then rebuilds the grid through
        /// Create, which alone leaves FileName, Version and IsSmart untouched.
        /// </summary>
        public void CreateNew(int width, int height, bool is_smart)
        {
            IsSmart = is_smart;
            Version = 8;
            FileName = "";
            IsToSave = true;
            IsToCompile = true;
            Create(width, height);
        }

        /// <summary>
        /// Discards all controllers, animations, highlight and selection and allocates a fresh map
        /// and bitmaps of the given size; i_Frame is not reset here.
        /// </summary>
        public void Create(int width, int height)
        {
            Width = width;
            Height = height;
            MapLED = new Pixel[width, height];

            // controller creation
            ControllersMap = new Dictionary<int, Controller>();

            i_Animation = -1;
            SelectedControllerAddress = -1;

            Animations = new ArrayList();

            HighlightedController = null;

            NetworkControllers = new Dictionary<int, NetController>();

            // Marks every cell empty; ResizeIsPossible and the remove methods rely on Controller
            // null and iLED -1 meaning no LED.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    MapLED[x, y].Controller = null;
                    MapLED[x, y].Channel = null;
                    MapLED[x, y].iLED = -1;
                }
            }

            FrameBitmap = new DirectBitmap(Width, Height, true);
            FileFrameBitmap = new DirectBitmap(Width, Height, false);
            FileFrameSize = FileFrameBitmap.Bits.Length;
            // For example a 4x2 grid gives a 12x6 layout bitmap.
            LayoutBitmap = new DirectBitmap(Width * 3, Height * 3, true);

            // With i_Animation just set to -1 this blacks out FileFrameBitmap and copies it into
            // FrameBitmap.
            RefreshFrameBitmap(i_Animation, 0);
        }

        ~Project()
        {
            // Each Project disposes its own three bitmaps when collected, including the temporary
            // one built by Open.
            FrameBitmap.Dispose();
            FileFrameBitmap.Dispose();
            LayoutBitmap.Dispose();
        }

        // *********************************************************************
        //  FILE OPERATIONS
        // *********************************************************************

        public void Open(string file_name)
        {
            // The file is read into a throwaway project so a failed read leaves this one as it
            // was; any exception from TryOpen shows a localized error box and returns before a
            // single field is copied.
            Project newProject = new Project();
            try
            {
                newProject.TryOpen(file_name);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(L.s("PRJ_READ_ERR"), L.s("WORD_Error"));
                return;
            }

            // Maps, controllers and animations are taken over by reference, while the bitmaps go
            // through Clone; the animations were constructed with the temporary project passed to
            // them.
            this.FileName = newProject.FileName;
            this.i_Animation = newProject.i_Animation;
            this.Animations = newProject.Animations;
            this.IsToSave = newProject.IsToSave;
            this.Width = newProject.Width;
            this.Height = newProject.Height;
            this.FileFrameSize = newProject.FileFrameSize;
            this.FrameBitmap = newProject.FrameBitmap.Clone();
            this.FileFrameBitmap = newProject.FileFrameBitmap.Clone();
            this.LayoutBitmap = newProject.LayoutBitmap.Clone();
            this.MapLED = newProject.MapLED;
            this.ControllersMap = newProject.ControllersMap;
            this.HighlightedController = newProject.HighlightedController;
            this.NetworkControllers = newProject.NetworkControllers;
            this.SelectedControllerAddress = newProject.SelectedControllerAddress;
            this.IsSmart = newProject.IsSmart;
        }

        /// <summary>
        /// File layout: tag string, version, width, height, controller count; per controller its
        /// address, mode and RGB order, then per channel an LED count and x, y pairs; then
        /// animation count and per animation name, frame duration, frame count, GPIO byte, sound
        /// index, parameter block from version 7, raw frames; finally the smart flag from version
        /// 8. This mirrors Save, and any exception propagates to Open.
        /// </summary>
        public void TryOpen(string file_name)
        {
            FileName = file_name;

            FileStream fs = System.IO.File.Open(FileName, FileMode.Open, FileAccess.Read, FileShare.None);
            BinaryReader r = new BinaryReader(fs);
            #pragma warning disable 168
            // The tag is read to advance the stream but is not compared.
            string id = r.ReadString();
            int version = r.ReadInt32();
            #pragma warning restore 168
            if ((version != 6 && version != 7 && version != 8))
                throw new System.Exception();

            int width = r.ReadInt32();
            int height = r.ReadInt32();
            // The grid must be resized before controllers are added, because AddLEDByController
            // writes into MapLED and the bitmaps at these dimensions.
            Create(width, height);

            int nControllers = r.ReadInt32();
            // Progress window updated per controller and per frame; DoEvents lets it repaint
            // during the read.
            FormProgress o = new FormProgress();
            o.SetRange(0, nControllers);
            o.SetTitle(L.s("PRJ_READ_CTRL_DATA"));
            o.Show();
            for (int ic = 0; ic < nControllers; ic++)
            {
            
                int controller_address;
                int modality;
                int rgb_order;
                controller_address = r.ReadInt32();
                modality = r.ReadInt32();
                rgb_order = r.ReadInt32();
                // AddController ignores an address already present, so a repeated address in the
                // file puts its LEDs into the first controller with that address.
                AddController(modality, controller_address, rgb_order);
                o.SetValueLabel(ic, string.Format(L.s("PRJ_READ_CTRL_PRGRS"), ic + 1, nControllers));
                System.Windows.Forms.Application.DoEvents();

                // The number of channel records read comes from the channel table for the mode,
                // not from the file; Save writes controller.Channels.Count, so the two must agree
                // or every later read is misaligned.
                int nChannels = Globals.ChannelNumbers[modality];
                for (int i_Cannel = 0; i_Cannel < nChannels; i_Cannel++)
                {
                    int nLEDs = r.ReadInt32();
                    for (int iLED = 0; iLED < nLEDs; iLED++)
                    {
                        int x = r.ReadInt32();
                        int y = r.ReadInt32();
                        // Coordinates outside the grid abort the load before MapLED is indexed.
                        if (x < 0 || y < 0 || x >= width || y >= height)
                            throw new System.Exception();
                        // Refresh is off so the frame is not rebuilt per LED; the return value is
                        // ignored, so an LED past a channel's MaxLength is dropped.
                        AddLEDByController(x, y, ControllersMap[controller_address], i_Cannel, false);
                    }
                }
            }
            
            // Scratch buffer for reading frames, built like FileFrameBitmap so its Bits length
            // equals one frame record.
            DirectBitmap bitmap = new DirectBitmap(width, height, false);

            int nAnimations = r.ReadInt32();

            Animations = new ArrayList();
            for (int i_animation = 0; i_animation < nAnimations; i_animation++)
            {
                Animation animation = new Animation(this);
                animation.Name = r.ReadString();
                animation.Frame_Duration_us = r.ReadInt32();
                int n_frames = r.ReadInt32();
                // Rejects negative counts and counts whose frame data would run past the end of
                // the file; the long cast keeps the product from overflowing, e.g. 100000 frames
                // of 30000 bytes is 3000000000, above int range.
                if (n_frames < 0 || (long)n_frames * bitmap.Bits.Length > fs.Length - fs.Position)
                    throw new System.Exception();
                animation.N_Frames = n_frames;
                // Total duration is derived, not stored: 50 frames of 20000 us give 1000000 us.
                animation.Duration_us = animation.N_Frames * animation.Frame_Duration_us;
                animation.GPIO = r.ReadByte();
                animation.SoundIndex = r.ReadInt32();
                // From version 7 an int size follows; when positive it is followed by an int type
                // and that many parameter bytes, while zero or negative means no parameters.
                if (version >= 7)
                {
                    int size = r.ReadInt32();
                    // Checked against the bytes left before the type and parameters are read.
                    if (size > fs.Length - fs.Position)
                        throw new System.Exception();
                    if (size > 0)
                    {
                        animation.has_param = true;
                        animation.parameters = new byte[size];
                        animation.type = (Animation.AnimType)r.ReadInt32();
                        r.Read(animation.parameters, 0, size);
                    }
                }

                // The progress bar is re-ranged for each animation's frames.
                o.SetRange(0, n_frames);
                o.SetTitle(L.s("PRJ_READ_ANIM_DATA"));
                for (int i_frame = 0; i_frame < n_frames; i_frame++)
                {
                    o.SetValueLabel(i_frame, string.Format(L.s("PRJ_READ_ANIM_PRGRS"), i_animation + 1, nAnimations, i_frame + 1, n_frames));
                    System.Windows.Forms.Application.DoEvents();
                    // Each frame is read raw into the scratch buffer and handed to the animation
                    // by index.
                    r.Read(bitmap.Bits, 0, bitmap.Bits.Length);
                    animation.SaveBitmap(i_frame, bitmap);
                }
                Animations.Add(animation);
            }
            
            // Files older than version 8 carry no flag, so it defaults to false.
            IsSmart = false;
            if (version >= 8)
            {
                IsSmart = r.ReadBoolean();
            }

            fs.Close();
            IsToSave = false;
            // Selects the first animation when any were loaded, otherwise none.
            i_Animation = (Animations.Count > 0 ? 0 : -1);
            o.Close();
        }

        public void Save()
        {
            bool deleted = false;
            // A project that has never been given a name is not saved.
            if (FileName == "") return;

            // Path.ChangeExtension replaces the extension, so lights.prj gets the backup name
            // lights.ELSPB beside it.
            string file_name_backup = Path.ChangeExtension(FileName, ".ELSPB"); // EasyLightStudio Project Backup

            // Removes any earlier backup first, because File.Move throws when its destination
            // already exists; File.Delete does nothing when the file is absent.
            File.Delete(file_name_backup);
            // The current file is moved aside rather than overwritten, so if writing throws
            // partway the previous contents remain in the backup.
            if (File.Exists(FileName))
            {
                deleted = true;
                File.Move(FileName, file_name_backup);
            }            

            FileStream fs = File.Open(FileName, FileMode.Create, FileAccess.Write, FileShare.None);
            BinaryWriter writer = new BinaryWriter(fs);
            // Length-prefixed tag that TryOpen reads back with ReadString.
            writer.Write("DELTA");
            writer.Write(Version);
            writer.Write(Width);
            writer.Write(Height);
            writer.Write(ControllersMap.Count);
            int nControllers = ControllersMap.Count;
            FormProgress o = new FormProgress();
            o.SetRange(0, nControllers);
            o.SetTitle(L.s("PRJ_SAVE_CTRL_DATA"));
            o.Show();
            for (int ic = 0; ic < nControllers; ic++)
            {
                o.SetValueLabel(ic, string.Format(L.s("PRJ_SAVE_CTRL_PRGRS"), ic + 1, nControllers));
                System.Windows.Forms.Application.DoEvents();
                
                // Controllers are written in the dictionary's enumeration order; loading keys them
                // by address again, so that order does not affect lookup.
                Controller controller = ControllersMap.Values.ElementAt(ic);
                writer.Write(controller.Address);
                // Written where TryOpen reads the mode that selects how many channel records
                // follow.
                writer.Write(controller.ChannelModeIndex);
                int rgb0 = controller.RGB_Order;
                writer.Write(rgb0);
                // One record per channel in the list: LED count, then each point's X and Y in
                // channel order, which is the order iLED indexes.
                int nChannels = controller.Channels.Count;
                for (int i_channel = 0; i_channel < nChannels; i_channel++)
                {
                    Channel channel = (Channel)controller.Channels[i_channel];
                    writer.Write(channel.LEDs.Count);
                    int nLEDs = channel.LEDs.Count;
                    for (int i_led = 0; i_led < nLEDs; i_led++)
                    {
                        Point point = (Point)channel.LEDs[i_led];
                        writer.Write(point.X);
                        writer.Write(point.Y);
                    }
                }
            }

            DirectBitmap bitmap = new DirectBitmap(Width, Height, false);

            int nAnimations = Animations.Count;
            writer.Write(nAnimations);
            for (int i_animation = 0; i_animation < nAnimations; i_animation++)
            {
                Animation animMux = (Animation)Animations[i_animation];
                writer.Write(animMux.Name);
                writer.Write(animMux.Frame_Duration_us);
                int n_frames = animMux.N_Frames;
                writer.Write(n_frames);
                writer.Write(animMux.GPIO);
                writer.Write(animMux.SoundIndex);
                // Without parameters a single zero is written, which TryOpen reads as an absent
                // block; with them the order is length, type, bytes, matching TryOpen.
                int size = 0;
                if (animMux.has_param)
                {
                    writer.Write(animMux.parameters.Length);
                    writer.Write((int)animMux.type);
                    writer.Write(animMux.parameters);
                }
                else
                {
                    writer.Write(size);
                }

                o.SetRange(0, n_frames);
                o.SetTitle(L.s("PRJ_SAVE_ANIM_DATA"));
                for (int i_frame = 0; i_frame < n_frames; i_frame++)
                {
                    o.SetValueLabel(i_frame, string.Format(L.s("PRJ_SAVE_ANIM_PRGRS"), i_animation + 1, nAnimations, i_frame + 1, n_frames));
                    System.Windows.Forms.Application.DoEvents();
                    // Each frame is loaded into the scratch bitmap and its raw bytes written,
                    // FileFrameSize bytes per frame.
                    animMux.LoadBitmap(i_frame, bitmap);
                    writer.Write(bitmap.Bits);
                }
            }

            // Written last, where TryOpen reads it only for version 8 and above.
            writer.Write(IsSmart);

            fs.Flush();
            fs.Close();
            o.Close();

            // The backup is deleted only when one was made and the whole write finished without
            // throwing.
            if (deleted)
            {
                File.Delete(file_name_backup);
            }
        }

        /// <summary>
        /// Rebuilds the shown frame: for -1 the file frame is cleared to black, otherwise the given
        /// frame of the animation is loaded into it, and in both cases it is copied into
        /// FrameBitmap at 0, 0. The per-cell alpha set by the LED methods exists only in
        /// FrameBitmap.
        /// </summary>
        public void RefreshFrameBitmap(int i_animation, int i_frame)
        {
            // open animation
            if (i_animation == -1)
            {
                FileFrameBitmap.SetBlack();
                FrameBitmap.CopyImageNoAlpha(FileFrameBitmap, 0, 0);
                return;
            }

            Animation animMux = (Animation)Animations[i_animation];
            animMux.LoadBitmap(i_frame, FileFrameBitmap);
            FrameBitmap.CopyImageNoAlpha(FileFrameBitmap, 0, 0);
        }

        /// <summary>
        /// A second controller at an existing address is silently ignored, so the first
        /// registration keeps its mode and RGB order.
        /// </summary>
        public void AddController(int channel_mode_index, int address, int rgb_order)
        {
            if (ControllersMap.ContainsKey(address))
                return;
            Controller controller = new Controller(channel_mode_index, address, rgb_order);
            ControllersMap.Add(address, controller); // map controller
        }

        public int InsertLEDByAddress(int x, int y, int address, int i_channel, int i_led)
        {
            // The dictionary indexer throws KeyNotFoundException for an address with no
            // controller.
            return InsertLEDByController(x, y, ControllersMap[address], i_channel, i_led);
        }

        /// <summary>
        /// Inserts an LED at a given position in a channel and renumbers the rest; returns 1 when
        /// the channel already holds MaxLength LEDs and 0 on success. Unlike AddLEDByController it
        /// does not check the channel index and it always refreshes the frame.
        /// </summary>
        public int InsertLEDByController(int x, int y, Controller controller, int i_channel, int i_led)
        {
            // extrremely similar to AddLEDByController
            Channel channel = (Channel)controller.Channels[i_channel];

            // limit of LEDs per Channel
            if (channel.LEDs.Count == channel.MaxLength)
                return 1;

            // The insert shifts later points up one place, so their cell entries are bumped below.
            // Example: A, B, C at 0, 1, 2; inserting D at 1 gives A, D, B, C, and the loop from
            // index 2 moves B to 2 and C to 3.
            channel.LEDs.Insert(i_led, new Point(x, y));
            controller.nLEDs++;

            // Attribute
            MapLED[x, y].iLED = i_led;
            MapLED[x, y].Controller = controller;
            MapLED[x, y].Channel = channel;

            // reset indexes
            int l = channel.LEDs.Count;
            for (int i = i_led + 1; i < l; i++)
            {
                Point p = (Point)channel.LEDs[i];
                MapLED[p.X, p.Y].iLED++;
            }

            // Layout
            FrameBitmap.SetAlpha(x, y, 255);

            // Centre pixel takes the channel colour and the eight around it the controller colour,
            // chosen by address modulo the palette size (address 7 with 4 colours uses entry 3)
            // and forced opaque by FromArgb(255, ...).
            int X = x * 3 + 1;
            int Y = y * 3 + 1;
            Color cBlack = System.Drawing.Color.FromArgb(255, Globals.ControllerColors[controller.Address % Globals.nControllerColors]);
            LayoutBitmap.SetPixel(X - 1, Y - 1, cBlack);
            LayoutBitmap.SetPixel(X, Y - 1, cBlack);
            LayoutBitmap.SetPixel(X + 1, Y - 1, cBlack);
            LayoutBitmap.SetPixel(X - 1, Y, cBlack);
            LayoutBitmap.SetPixel(X, Y, Globals.ChannelColors[i_channel]);
            LayoutBitmap.SetPixel(X + 1, Y, cBlack);
            LayoutBitmap.SetPixel(X - 1, Y + 1, cBlack);
            LayoutBitmap.SetPixel(X, Y + 1, cBlack);
            LayoutBitmap.SetPixel(X + 1, Y + 1, cBlack);

            // Refreshes frame 0 of the current animation, not i_Frame.
            RefreshFrameBitmap(i_Animation, 0);
            return 0;
        }

        public int AddLEDByAddress(int x, int y, int address, int i_channel, bool refresh)
        {
            return AddLEDByController(x, y, ControllersMap[address], i_channel, refresh);
        }

        /// <summary>
        /// Appends an LED at the end of a channel, so its index is the new count minus one and no
        /// other entry changes; returns 1 for a channel index past the controller's channels or a
        /// full channel, and 0 on success. TryOpen passes refresh false to skip the per-LED frame
        /// rebuild.
        /// </summary>
        public int AddLEDByController(int x, int y, Controller controller, int i_channel, bool refresh)
        {
            if (i_channel >= controller.Channels.Count) 
                return 1;

            Channel channel = (Channel)controller.Channels[i_channel];

            // limit of LEDs per Channel
            if (channel.LEDs.Count == channel.MaxLength)
                return 1;

            // add new led
            channel.LEDs.Add(new Point(x, y));
            controller.nLEDs++;
            
            // Attribute
            MapLED[x, y].Controller = controller;
            MapLED[x, y].Channel = channel;
            MapLED[x, y].iLED = channel.LEDs.Count - 1;

            // Layout
            FrameBitmap.SetAlpha(x, y, 255);

            int X = x * 3 + 1;
            int Y = y * 3 + 1;
            // Same block colouring as InsertLEDByController.
            Color cDefault = System.Drawing.Color.FromArgb(255, Globals.ControllerColors[controller.Address % Globals.nControllerColors]);
            LayoutBitmap.SetPixel(X - 1, Y - 1, cDefault);
            LayoutBitmap.SetPixel(X, Y - 1, cDefault);
            LayoutBitmap.SetPixel(X + 1, Y - 1, cDefault);
            LayoutBitmap.SetPixel(X - 1, Y, cDefault);
            LayoutBitmap.SetPixel(X, Y, Globals.ChannelColors[i_channel]);
            LayoutBitmap.SetPixel(X + 1, Y, cDefault);
            LayoutBitmap.SetPixel(X - 1, Y + 1, cDefault);
            LayoutBitmap.SetPixel(X, Y + 1, cDefault);
            LayoutBitmap.SetPixel(X + 1, Y + 1, cDefault);

            if (refresh)
            {
                RefreshFrameBitmap(i_Animation, 0);
            }
            return 0;
        }

        /// <summary>
        /// Only the eight outer pixels of each block are repainted, so the centre keeps its channel
        /// colour while the ring turns LightGray.
        /// </summary>
        public void HighlightController(Controller controller) // highlight the layout with a different color (if no controller, unhighlight the last controller)
        {
            Color cC;
            if (HighlightedController != null)
            {
                cC = Globals.ControllerColors[HighlightedController.Address % Globals.nControllerColors];
                cC = System.Drawing.Color.FromArgb(255, cC);
                SetControllerColor(HighlightedController, cC);
                HighlightedController = null;
            }

            if (controller != null)
            {
                cC = System.Drawing.Color.LightGray;
                cC = System.Drawing.Color.FromArgb(255, cC);
                SetControllerColor(controller, cC);
                HighlightedController = controller;
            }
        }

        /// <summary>
        /// Repaints a controller's rings with its palette colour; unlike HighlightController it
        /// leaves HighlightedController unchanged.
        /// </summary>
        public void RefreshControllerColor(int address)
        {
            Controller controller = ControllersMap[address];
            RefreshControllerColor(controller);
        }

        public void RefreshControllerColor(Controller con)
        {
            Color false_c = Globals.ControllerColors[con.Address % Globals.nControllerColors];
            false_c = System.Drawing.Color.FromArgb(255, false_c);
            SetControllerColor(con, false_c);
        }

        /// <summary>
        /// Paints the ring of every LED the controller owns and leaves each centre pixel, the
        /// channel colour, alone.
        /// </summary>
        private void SetControllerColor(Controller controller, Color colore)
        {
            int nChannels = controller.Channels.Count;
            for (int i_channel = 0; i_channel < nChannels; i_channel++)
            {
                Channel channel = (Channel)controller.Channels[i_channel];
                int nLEDs = channel.LEDs.Count;
                for (int i_led = 0; i_led < nLEDs; i_led++)
                {
                    Point p = (Point)channel.LEDs[i_led];
                    int X = p.X * 3 + 1;
                    int Y = p.Y * 3 + 1;
                    LayoutBitmap.SetPixel(X - 1, Y - 1, colore);
                    LayoutBitmap.SetPixel(X, Y - 1, colore);
                    LayoutBitmap.SetPixel(X + 1, Y - 1, colore);
                    LayoutBitmap.SetPixel(X - 1, Y, colore);
                    LayoutBitmap.SetPixel(X + 1, Y, colore);
                    LayoutBitmap.SetPixel(X - 1, Y + 1, colore);
                    LayoutBitmap.SetPixel(X, Y + 1, colore);
                    LayoutBitmap.SetPixel(X + 1, Y + 1, colore);
                }
            }
        }

        /// <summary>
        /// Frees every cell of one channel, clearing its alpha and making its layout block
        /// transparent black, then empties the list and subtracts its count from nLEDs; the channel
        /// itself stays in the controller.
        /// </summary>
        public int RemoveChannel(int address, int i_channel)
        {
            Controller controller = ControllersMap[address];
            Channel channel = (Channel)controller.Channels[i_channel];

            int l = channel.LEDs.Count;
            for (int i_led = 0; i_led < l; i_led++)
            {
                Point p = (Point)channel.LEDs[i_led];
                int x = p.X;
                int y = p.Y;
                MapLED[x, y].Controller = null;
                MapLED[x, y].Channel = null;
                MapLED[x, y].iLED = -1;

                FrameBitmap.SetAlpha(x, y, 0);
                int X = x * 3 + 1;
                int Y = y * 3 + 1;
                Color cTransparent = System.Drawing.Color.FromArgb(0, System.Drawing.Color.Black);
                LayoutBitmap.SetPixel(X - 1, Y - 1, cTransparent);
                LayoutBitmap.SetPixel(X, Y - 1, cTransparent);
                LayoutBitmap.SetPixel(X + 1, Y - 1, cTransparent);
                LayoutBitmap.SetPixel(X - 1, Y, cTransparent);
                LayoutBitmap.SetPixel(X, Y, cTransparent);
                LayoutBitmap.SetPixel(X + 1, Y, cTransparent);
                LayoutBitmap.SetPixel(X - 1, Y + 1, cTransparent);
                LayoutBitmap.SetPixel(X, Y + 1, cTransparent);
                LayoutBitmap.SetPixel(X + 1, Y + 1, cTransparent);
            }

            channel.LEDs.Clear();
            controller.nLEDs -= l;
            RefreshFrameBitmap(i_Animation, 0);
            return 0;
        }

        /// <summary>
        /// Frees every LED of every channel in the same way as RemoveChannel and then drops the
        /// controller from the map.
        /// </summary>
        public int RemoveControllerByAddress(int address)
        {
            Controller controller = ControllersMap[address];
            int nChannels = controller.Channels.Count;
            for (int i_channel = 0; i_channel < nChannels; i_channel++)
            {
                Channel channel = (Channel)controller.Channels[i_channel];
                int l = channel.LEDs.Count;
                for (int i_led = 0; i_led < l; i_led++)
                {
                    Point p = (Point)channel.LEDs[i_led];
                    int x = p.X;
                    int y = p.Y;
                    MapLED[x, y].Controller = null;
                    MapLED[x, y].Channel = null;
                    MapLED[x, y].iLED = -1;

                    FrameBitmap.SetAlpha(x, y, 0);
                    int X = x * 3 + 1;
                    int Y = y * 3 + 1;
                    Color cTransparent = System.Drawing.Color.FromArgb(0, System.Drawing.Color.Black);
                    LayoutBitmap.SetPixel(X - 1, Y - 1, cTransparent);
                    LayoutBitmap.SetPixel(X, Y - 1, cTransparent);
                    LayoutBitmap.SetPixel(X + 1, Y - 1, cTransparent);
                    LayoutBitmap.SetPixel(X - 1, Y, cTransparent);
                    LayoutBitmap.SetPixel(X, Y, cTransparent);
                    LayoutBitmap.SetPixel(X + 1, Y, cTransparent);
                    LayoutBitmap.SetPixel(X - 1, Y + 1, cTransparent);
                    LayoutBitmap.SetPixel(X, Y + 1, cTransparent);
                    LayoutBitmap.SetPixel(X + 1, Y + 1, cTransparent);
                }
            }

            ControllersMap.Remove(controller.Address);
            // Cleared whichever controller was highlighted, not only when it was the removed one.
            HighlightedController = null;
            RefreshFrameBitmap(i_Animation, 0);
            return 0;
        }

        public int RemoveLED(Channel channel, int i_led)
        {
            // Looks up the point and hands over to the coordinate form, which reads the channel
            // back from MapLED.
            Point p = (Point)channel.LEDs[i_led];
            return RemoveLED(p.X, p.Y);
        }

        /// <summary>
        /// Returns 1 for a cell with no LED and 0 after removal.
        /// </summary>
        public int RemoveLED(int x, int y)
        {
            // gets controller data
            Controller controller = MapLED[x, y].Controller;
            if (controller == null) return 1;

            Channel channel = MapLED[x, y].Channel;
            int iLed = MapLED[x, y].iLED;

            // reset indexes 
            int l = channel.LEDs.Count;
            // Later entries are renumbered before RemoveAt while the list still has its old
            // positions. Example: A, B, C; removing B at 1 makes the loop move C from 2 to 1,
            // after which the list is A, C.
            for (int i = iLed + 1; i < l; i++)
            {
                Point p = (Point)channel.LEDs[i];
                MapLED[p.X, p.Y].iLED--;
            }

            channel.LEDs.RemoveAt(iLed);
            controller.nLEDs--;
            MapLED[x, y].Controller = null;
            MapLED[x, y].Channel = null;
            MapLED[x, y].iLED = -1;

            // Layout
            FrameBitmap.SetAlpha(x, y, 0);

            int X = x * 3 + 1;
            int Y = y * 3 + 1;
            Color cTransparent = System.Drawing.Color.FromArgb(0, System.Drawing.Color.Black);
            LayoutBitmap.SetPixel(X - 1, Y - 1, cTransparent);
            LayoutBitmap.SetPixel(X, Y - 1, cTransparent);
            LayoutBitmap.SetPixel(X + 1, Y - 1, cTransparent);
            LayoutBitmap.SetPixel(X - 1, Y, cTransparent);
            LayoutBitmap.SetPixel(X, Y, cTransparent);
            LayoutBitmap.SetPixel(X + 1, Y, cTransparent);
            LayoutBitmap.SetPixel(X - 1, Y + 1, cTransparent);
            LayoutBitmap.SetPixel(X, Y + 1, cTransparent);
            LayoutBitmap.SetPixel(X + 1, Y + 1, cTransparent);

            RefreshFrameBitmap(i_Animation, 0);
            return 0;
        }

        /// <summary>
        /// Checks without changing anything that every occupied cell, moved by offset, lands inside
        /// the new size; an empty grid always passes. Example: an LED at (0, 2) with offset (-1, 0)
        /// lands at X -1, so it returns false.
        /// </summary>
        public bool ResizeIsPossible(Point offset, Size newsize)
        {
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    if (MapLED[x, y].iLED != -1)
                    {
                        int nX = x + offset.X;
                        int nY = y + offset.Y;
                        if (nX < 0 || nY < 0 || nX >= newsize.Width || nY >= newsize.Height)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public void EraseAnimation(int i_animation)
        {
            // Later animations move down one index; i_Animation is not adjusted here.
            Animations.RemoveAt(i_animation);
        }

        public int GetTotalFrames()
        {
            // Sum of frame counts over all animations, 0 when there are none.
            int count = 0;
            int n = Animations.Count;
            for (int i_animMux = 0; i_animMux < n; i_animMux++)
            {
                Animation animMux = (Animation)Animations[i_animMux];
                count += animMux.N_Frames;
            }
            return count;
        }

        /// <summary>
        /// Looks up the controller by address, throwing for an unknown one, and lets it fill the
        /// frame data from the bitmap; the overload below does the same for the smart frame type.
        /// </summary>
        public void SetFrameData(FrameData framedata, DirectBitmap bitmap, int address)
        {
            Controller controller = ControllersMap[address];
            controller.SetFrameData(framedata, bitmap);
        }

        public void SetFrameData(FrameDataSMART framedata, DirectBitmap bitmap, int address)
        {
            Controller controller = ControllersMap[address];
            controller.SetFrameData(framedata, bitmap);
        }
    }
}
