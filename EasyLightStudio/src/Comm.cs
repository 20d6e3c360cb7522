/*
 * Sends short ASCII commands to a controller over TCP port 3500 and checks its text replies. Each
 * public Send method opens its own connection, then writes a command, reads one reply and closes
 * the connection in a finally block. The private Connect, Write and Read helpers each wait at most
 * five seconds, show a localized error box on timeout and return 0 for success or 1 for timeout.
 * Callers chain these helpers and turn the first failing step into a numeric return code.
 * SendProgram also streams fixed-size records from a file while updating a progress dialog.
 */
using System;
using System.Text;
using System.IO;
using System.Net.Sockets;

namespace EasyLightStudio
{
    class Comm
    {
        /// <summary>
        /// Starts an asynchronous connect and blocks the calling thread for up to 5000 ms; returns
        /// 0 when the connect finished in time, otherwise shows a timeout message naming the
        /// controller and returns 1.
        /// </summary>
        private int Connect(TcpClient tcpClient, string ip, String controller_name)
        {
            IAsyncResult ar;
            bool success;

            ar = tcpClient.BeginConnect(ip, 3500, null, null);
            success = ar.AsyncWaitHandle.WaitOne(5000);

            if (success)
            {
                // EndConnect completes the attempt and rethrows any socket error, so a refused
                // connection surfaces as an exception that leaves the public Send method after its
                // finally block has closed the client.
                tcpClient.EndConnect(ar);
                return (0);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(string.Format(L.s("COMM_CON_TMT"),
                    controller_name), L.s("WORD_Error"));
                return (1);
            }
        }

        /// <summary>
        /// Reads into data_r with the same 5000 ms limit; the number of bytes received is not
        /// returned, so callers rely on the buffer's untouched bytes staying zero.
        /// </summary>
        private int Read(TcpClient tcpClient, byte[] data_r, String controller_name)
        {
            NetworkStream netStream;
            IAsyncResult ar;
            bool success;

            netStream = tcpClient.GetStream();
            ar = netStream.BeginRead(data_r, 0, data_r.Length, null, null);
            success = ar.AsyncWaitHandle.WaitOne(5000);

            if (success)
            {
                netStream.EndRead(ar);
                return (0);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(string.Format(L.s("COMM_REC_TMT"), controller_name), L.s("WORD_Error"));
                return (1);
            }
        }

        /// <summary>
        /// Writes the first length bytes of data_w with a 5000 ms limit; length may be smaller than
        /// the array, which SendProgram uses to send only part of each record.
        /// </summary>
        private int Write(TcpClient tcpClient, byte[] data_w, int length, string controller_name)
        {
            NetworkStream netStream;
            IAsyncResult ar;
            bool success;

            netStream = tcpClient.GetStream();
            ar = netStream.BeginWrite(data_w, 0, length, null, null);
            success =  ar.AsyncWaitHandle.WaitOne(5000);

            if (success)
            {
                netStream.EndWrite(ar);
                return (0);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(string.Format(L.s("COMM_WRT_TMT"), controller_name), L.s("WORD_Error"));
                return (1);
            }
        }

        /// <summary>
        /// GetStream throws when the client is not connected, so the stream is closed only in that
        /// case, while the client itself is always closed; the result is always 0.
        /// </summary>
        private int Close(TcpClient tcpClient)
        {
            if (tcpClient.Connected)
            {
                tcpClient.GetStream().Close();
            }

            tcpClient.Close();

            return (0);
        }

        /// <summary>
        /// Sends "STOP" and expects exactly "STOP OK". Returns 0 on success, 1 if the connect times
        /// out, 2 if the write times out, 3 if no reply arrives in time, 4 if the reply differs.
        /// </summary>
        public int SendStop(string ip, String controller_name)
        {
            int iReturnCode;
            TcpClient tcpClient;
            byte[] data_r;

            iReturnCode = 0;

            tcpClient = new System.Net.Sockets.TcpClient();
            // A fresh zero-filled 1024-byte buffer; any bytes the reply does not overwrite stay
            // zero and are trimmed away after decoding.
            data_r = new byte[1024];

            try
            {
            if (Connect(tcpClient, ip, controller_name) == 0)
            {
                if (Write(tcpClient, Encoding.ASCII.GetBytes("STOP"), 4, controller_name) == 0)
                {
                    if (Read(tcpClient, data_r, controller_name) == 0)
                    {
                        String receiveString = Encoding.ASCII.GetString(data_r);

                        // remove trailing chars
                        receiveString = receiveString.TrimEnd('\0');
                        // For example, a 7-byte reply leaves 1017 zero bytes, and TrimEnd reduces
                        // the decoded text to exactly "STOP OK", so the comparison can succeed.
                        if (!receiveString.Equals("STOP OK"))
                        {
                            System.Windows.Forms.MessageBox.Show(string.Format(L.s("COMM_STOP_REF"),
                                controller_name), L.s("WORD_Error"));
                            error_name = "wrong response on stop command";
                            iReturnCode = 4;
                        }
                    }
                    else
                    {
                        error_name = "no response on stop command";
                        iReturnCode = 3;
                    }
                }
                else
                {
                    error_name = "error sending stop command";
                    iReturnCode = 2;
                }
            }
            else
            {
                error_name = "error connecting for stop command";
                iReturnCode = 1;
            }
            }
            finally
            {
                // Runs on success, on every failure code and on exceptions, so the socket is
                // released on every path.
                Close(tcpClient);
            }

            return (iReturnCode);
        }

        /// <summary>
        /// Sends "STAT" and writes the raw reply to the console; the reply content is not checked,
        /// so any reply received in time gives 0. Codes 1 to 3 mean the same as in SendStop, and
        /// error_name is left unchanged.
        /// </summary>
        public int SendStat(string ip, String controller_name)
        {
            int iReturnCode;
            TcpClient tcpClient;
            byte[] data_r;

            iReturnCode = 0;

            tcpClient = new System.Net.Sockets.TcpClient();
            data_r = new byte[1024];

            try
            {
            if (Connect(tcpClient, ip, controller_name) == 0)
            {
                if (Write(tcpClient, Encoding.ASCII.GetBytes("STAT"), 4, controller_name) == 0)
                {
                    if (Read(tcpClient, data_r, controller_name) == 0)
                    {
                        String receiveString = Encoding.ASCII.GetString(data_r);

                        // remove trailing chars
                        receiveString = receiveString.TrimEnd('\0');

                        Console.WriteLine("STAT\r\n");
                        // Prints each reply byte as a decimal number with no separator; the count
                        // comes from the trimmed string, which has one character per byte because
                        // ASCII decoding is one-to-one.
                        for (int i = 0; i < receiveString.Length; i++)
                        {
                            Console.Write("{0}", data_r[i]);
                        }
                        Console.WriteLine("\r\n");
                    }
                    else
                    {
                        iReturnCode = 3;
                    }
                }
                else
                {
                    iReturnCode = 2;
                }
            }
            else
            {
                iReturnCode = 1;
            }
            }
            finally
            {
                Close(tcpClient);
            }

            return (iReturnCode);
        }

        /// <summary>
        /// Same exchange as SendStop with "START" (5 bytes) and the expected reply "START OK",
        /// using the same return codes 0 to 4.
        /// </summary>
        public int SendStart(string ip, String controller_name)
        {
            int iReturnCode;
            TcpClient tcpClient;
            byte[] data_r;

            iReturnCode = 0;

            tcpClient = new System.Net.Sockets.TcpClient();
            data_r = new byte[1024];

            try
            {
            if (Connect(tcpClient, ip, controller_name) == 0)
            {
                if (Write(tcpClient, Encoding.ASCII.GetBytes("START"), 5, controller_name) == 0)
                {
                    if (Read(tcpClient, data_r, controller_name) == 0)
                    {
                        String receiveString = Encoding.ASCII.GetString(data_r);

                        // remove trailing chars
                        receiveString = receiveString.TrimEnd('\0');
                        if (!receiveString.Equals("START OK"))
                        {
                            System.Windows.Forms.MessageBox.Show(string.Format(L.s("COMM_START_REF"),
                                controller_name), L.s("WORD_Error"));
                            error_name = "wrong response on start command";
                            iReturnCode = 4;
                        }
                    }
                    else
                    {
                        error_name = "no response on start command";
                        iReturnCode = 3;
                    }
                }
                else
                {
                    error_name = "error sending start command";
                    iReturnCode = 2;
                }
            }
            else
            {
                error_name = "no connection for start command";
                iReturnCode = 1;
            }
            }
            finally
            {
                Close(tcpClient);
            }

            return (iReturnCode);
        }

        /// <summary>
        /// Announces a transfer with a PROG header, waits for "PROG START OK", sends n_v_frames +
        /// n_a_frames records from file and then expects "PROG END OK". Return codes: 1 to 4 as in
        /// SendStop, 6 for no end reply, 7 for a wrong end reply, 8 if a record write times out.
        /// </summary>
        public int SendProgram(string ip, FileStream file, int n_v_frames, int l_v_frames, int n_a_frames,
            String controller_name, FormProgress ProgressDialog)
        {
            int iReturnCode;
            TcpClient tcpClient;
            byte[] data_r;
            byte[] data_rend;
            byte[] data_s;
            BinaryReader reader;

            iReturnCode = 0;

            tcpClient = new System.Net.Sockets.TcpClient();
            data_r = new byte[1024];
            data_rend = new byte[1024];
            // Each record in the file is 11776 bytes long, and this buffer holds exactly one
            // record.
            data_s = new byte[11776];
            reader = new System.IO.BinaryReader(file);

            // Rewinds so the transfer always starts with the first record, whatever the stream
            // position was before the call.
            file.Seek(0, SeekOrigin.Begin);

            int frames = n_v_frames + n_a_frames;

            ProgressDialog.SetTitle(string.Format(L.s("COMM_PROG_PRGRS"), controller_name));
            ProgressDialog.SetRange(0, 100);
            // The dialog is shown before connecting and closed in the finally block, so it is
            // visible for the whole attempt, failures included.
            ProgressDialog.Show();

            int progress = 0;
            int progress_previous = 0;

            try
            {
            if (Connect(tcpClient, ip, controller_name) == 0)
            {
                // For example, 10 video frames of 512 bytes and 3 audio frames give
                // "PROG10S512A3E".
                String commandProg = string.Format("PROG{0}S{1}A{2}E", n_v_frames, l_v_frames, n_a_frames);

                if (Write(tcpClient, Encoding.ASCII.GetBytes(commandProg), commandProg.Length, controller_name)
                    == 0)
                {
                    if (Read(tcpClient, data_r, controller_name) == 0)
                    {
                        String receiveString = Encoding.ASCII.GetString(data_r);

                        // remove trailing chars
                        receiveString = receiveString.TrimEnd('\0');
                        if (receiveString.Equals("PROG START OK"))
                        {
                            // With frames equal to 0 the loop body never runs and the method goes
                            // straight to reading the end reply.
                            for (int i = 0; i < frames; i++)
                            {
                                // Video frames come first; from index n_v_frames onward the send
                                // length becomes the full record size. The parameter itself is
                                // reused as the per-record send length.
                                if (i >= n_v_frames)
                                {
                                    l_v_frames = 11776;
                                }

                                // A full 11776-byte record is read even for video frames, so the
                                // file keeps the same stride; only the first l_v_frames bytes of a
                                // video record are sent.
                                reader.Read(data_s, 0, 11776);

                                // Integer percentage of records already handled; with 200 frames,
                                // i = 2 gives 1, so the dialog is refreshed at most once per whole
                                // percent rather than once per record.
                                progress = i * 100 / frames;
                                if (progress > progress_previous)
                                {
                                    ProgressDialog.SetValueLabel(progress,
                                        string.Format(L.s("COMM_SEND_FILE"), (i + 1), frames, progress));
                                    // Lets the window process pending messages so the dialog
                                    // repaints during this long blocking loop.
                                    System.Windows.Forms.Application.DoEvents();
                                    progress_previous = progress;
                                }

                                // A failed record write stops the transfer at once; the remaining
                                // records are not sent and no end reply is awaited.
                                if (Write(tcpClient, data_s, l_v_frames, controller_name) != 0)
                                {
                                    System.Windows.Forms.MessageBox.Show(string.Format(L.s("COMM_PROG_TMT"),
                                        controller_name), L.s("WORD_Error"));
                                    error_name = "timeout on prog command";
                                    iReturnCode = 8;
                                    break;
                                }
                            }

                            // The end reply is read only when every record was written, since
                            // iReturnCode is still 0 only in that case.
                            if (iReturnCode == 0)
                            {
                                if (Read(tcpClient, data_rend, controller_name) == 0)
                                {
                                    String receiveStringEnd = Encoding.ASCII.GetString(data_rend);
                                    receiveStringEnd = receiveStringEnd.TrimEnd('\0');
                                    if (!receiveStringEnd.Equals("PROG END OK"))
                                    {
                                        System.Windows.Forms.MessageBox.Show(string.Format(L.s("COMM_PROGEND_REF"),
                                            controller_name, receiveStringEnd), L.s("WORD_Error"));
                                        error_name = "wrong response on prog_end command";
                                        iReturnCode = 7;
                                    }
                                }
                                else
                                {
                                    error_name = "no response on prog_end command";
                                    iReturnCode = 6;
                                }
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(string.Format(L.s("COMM_PROG_REF"),
                                controller_name, receiveString), L.s("WORD_Error"));
                            error_name = "wrong response on prog command";
                            iReturnCode = 4;
                        }
                    }
                    else
                    {
                        error_name = "no response on prog command";
                        iReturnCode = 3;
                    }
                }
                else
                {
                    error_name = "error sending prog command";
                    iReturnCode = 2;
                }
            }
            else
            {
                error_name = "no connection for prog command";
                iReturnCode = 1;
            }
            }
            finally
            {
                Close(tcpClient);

                ProgressDialog.Close();
            }

            return (iReturnCode);
        }

        /// <summary>
        /// Short English text for the most recent failure in SendStop, SendStart or SendProgram; a
        /// successful call does not clear it.
        /// </summary>
        private string error_name = "";
    }
}
