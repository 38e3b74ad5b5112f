/*
 * Wraps a serial port as a byte channel. Open sets 115200 baud with RTS handshaking, opens the
 * port and starts a background thread that reads one byte at a time into a locked queue, raising
 * OnPostRecieve for each byte. Callers drain that queue through Read, which never blocks, or
 * through SyncRead and SyncReadTimeOut, which poll it. Write sends one byte after raising
 * OnPreSend and needs an open port. Close stops the reader thread, waits for it unless running on
 * it, and releases the port.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using GTTInterfaces;


namespace GTTCore.Communication
{
    [Export(typeof(ICommunicationChannel))]
    class SerialComms : ICommunicationChannel
    {
        SerialPort sp;
        Thread ReaderThread;
        /// <summary>
        /// Loop flag for the reader thread. It also tells Close whether anything is open, so a
        /// second Close does nothing.
        /// </summary>
        bool ReaderOpen;

        public event CommsTransferDelegate OnPreSend;            // called immediatly before  a byte is sent
        public event CommsTransferDelegate OnPostRecieve;        // called after a character has been fully recieved


        public void Open(string port)
        {
            try
            {

                sp = new SerialPort(port);
                sp.BaudRate = 115200;
                sp.Handshake = Handshake.RequestToSend;
                sp.Open();
                ReaderOpen = true;
                ReaderThread = new Thread(ReaderThreadFunc);
                ReaderThread.Start();
            }
            catch
            {
                throw;
            }

        }

        public void ReaderThreadFunc()
        {
            // The 500 ms timeout makes the blocking Read return regularly, so the loop notices
            // ReaderOpen going false within about half a second of Close.
            sp.ReadTimeout = 500;
            while (ReaderOpen)
            {
                try
                {
                    var buffer = new byte[1];

                    sp.Read(buffer, 0, 1);
                    lock (InputQ)
                        InputQ.Enqueue(buffer[0]);
                    if (OnPostRecieve != null)
                        OnPostRecieve(buffer);
                }
                catch (System.TimeoutException)
                {
                }
                catch (System.Exception)
                {
                    // Any other read error shuts the channel from this thread. Close skips the
                    // Join here because a thread cannot wait for itself, and ReaderOpen becoming
                    // false ends this loop.
                    Close();
                }
            }

        }

        public void Close()
        {
            if (ReaderOpen)
            {
                ReaderOpen = false;
                if (Thread.CurrentThread != ReaderThread)
                    ReaderThread.Join();
                sp.Close();
                sp.Dispose();
                sp = null;
            }
        }

        Queue<Byte> InputQ = new Queue<byte>();

        public int Read()
        {
            lock (InputQ)
                if (InputQ.Count > 0)
                    return InputQ.Dequeue();
            // -1 means the queue was empty; it cannot clash with a byte value, which is always 0
            // to 255.
            return -1;
        }

        public byte SyncRead()
        {
            var B = Read();
            while (B == -1)
            {
                Thread.Sleep(0);
                B = Read();
            }
            return (byte)B;
        }

        public int SyncReadTimeOut()
        {
            var sw = new Stopwatch();
            sw.Start();
            var B = Read();
            while (B == -1)
            {
                Thread.Sleep(0);
                B = Read();
                if (sw.ElapsedMilliseconds > 500)
                    return -1;
            }
            return B;
        }




        public void Write(byte b)
        {
            byte[] data = { b };
            if (OnPreSend != null)
                OnPreSend(data);
            sp.Write(data, 0, 1);
        }
    }
}
