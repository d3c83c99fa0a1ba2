using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Base for a framed TCP link: one thread drains received chunks into frames, another writes
    /// queued frames, and subclasses handle each decoded block.
    /// </summary>
    public abstract class NetworkConnection
    {
        private const int ThreadTimeout = 2000;
        private const int BufferSize = 1000;
        /// <summary>
        /// Header layout: 4 magic bytes, a 2-byte big-endian total frame length at offsets 4-5,
        /// block type at 7 and block count at 8.
        /// </summary>
        private const int FrameHeaderSize = 9;
        
        protected TcpClient _client;

        private Thread _receiveThread;
        private Thread _writeThread;

        ManualResetEvent _terminate;
        ManualResetEvent _dataReadEvent;
        ManualResetEvent _dataWriteEvent;

        WaitHandle[] _waitReadHandles;
        WaitHandle[] _waitWriteHandles;

        Queue<byte[]> _dataReadQueue;
        Queue<byte[]> _dataWriteQueue;

        byte[] _frame;
        int _frameIndex;
        byte[] _partial;

        public NetworkConnection(TcpClient client)
        {
            _client = client;

            _terminate = new ManualResetEvent(false);
            _dataReadEvent = new ManualResetEvent(false);
            _dataWriteEvent = new ManualResetEvent(false);

            // Terminate sits at index 0 so WaitAny reports it first when both events are set,
            // letting shutdown win over pending work.
            _waitReadHandles = new WaitHandle[] { _terminate, _dataReadEvent };
            _waitWriteHandles = new WaitHandle[] { _terminate, _dataWriteEvent };

            _dataReadQueue = new Queue<byte[]>();
            _dataWriteQueue = new Queue<byte[]>();
        }

        public TcpClient Client
        {
            get { return _client; }
        }

        public void Start()
        {
            _receiveThread = new Thread(new ThreadStart(Receive));
            _receiveThread.IsBackground = true;
			_receiveThread.Start();

            _writeThread = new Thread(new ThreadStart(Send));
            _writeThread.IsBackground = true;
            _writeThread.Start();
        }

        public void Stop()
        {
            if (_client.Connected)
            {
                _terminate.Set();

                // Threads that don't exit within the timeout are aborted.
                if (!_writeThread.Join(ThreadTimeout)) // wait for 2 seconds
                {
					_writeThread.Abort();
                    _writeThread = null;
                }

                if (!_receiveThread.Join(ThreadTimeout)) // wait for 2 seconds
                {
					_receiveThread.Abort();
					_receiveThread = null;
                    _client.Close();
                }

                _terminate.Reset();
            }
        }

        private void Receive()
        {
            try
            {
                ReadState state = new ReadState(_client.GetStream(), BufferSize);
                // The read loop runs through callbacks; this thread only waits for queued chunks
                // or termination.
                state.Stream.BeginRead(state.Buffer, 0, state.Buffer.Length, ReceiveCallback, state);

                while (true)
                {
                    int index = WaitHandle.WaitAny(_waitReadHandles);
                    if (index == 0)
                    {
                        break;
                    }
                    else
                    {
                        ProcessMessages();
                    }
                }
            }
            catch { }
            finally
            {
                if (_client.Connected)
                {
                    _client.Close();
                }
            }
        }

        private void ReceiveCallback(IAsyncResult state)
        {
            ReadState st = (ReadState)state.AsyncState;

            try
            {
                st.BytesRead = st.Stream.EndRead(state);
                if (st.BytesRead > 0)
                {
                    QueueMessageRead(st);
                    Console.WriteLine("Message received : {0}, Length {1}", DateTime.Now.ToLongTimeString(), st.BytesRead);
                }
                else
                {
                    // A zero-byte read means the remote side closed the connection.
                    _terminate.Set();
                    return;
                }

                st.Stream.BeginRead(st.Buffer, 0, st.Buffer.Length, ReceiveCallback, st);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: {0} {1}", e.Message, e.StackTrace);
                // Any read failure signals terminate, which ends both worker threads.
                _terminate.Set();
            }
        }

        private void Send()
        {
            try
            {
                WriteState state = new WriteState(_client.GetStream(), BufferSize);

                while (true)
                {
                    int index = WaitHandle.WaitAny(_waitWriteHandles);
                    if (index == 0)
                    {
                        break;
                    }
                    else
                    {
                        byte[] buffer = null;
                        lock (_dataWriteQueue)
                        {
                            if (_dataWriteQueue.Count > 0)
                            {
                                buffer = _dataWriteQueue.Dequeue();
                            }
                            if (_dataWriteQueue.Count == 0)
                            {
                                _dataWriteEvent.Reset();
                            }
                        }
                        if (buffer != null)
                        {
                            state.Buffer = buffer;
                            IAsyncResult result = state.Stream.BeginWrite(state.Buffer, 0, state.Buffer.Length, SendCallback, state);
                            Console.WriteLine("Sending {0} bytes", state.Buffer.Length);
                            result.AsyncWaitHandle.WaitOne();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: {0} {1}", e.Message, e.StackTrace);
            }
        }

        private void SendCallback(IAsyncResult state)
        {
            WriteState st = (WriteState)state.AsyncState;

            try
            {
                st.Stream.EndWrite(state);
                if (_dataWriteQueue.Count > 0)
                {
                    Console.WriteLine("SendCallback has more data");

                    _dataWriteEvent.Set();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: {0} {1}", e.Message, e.StackTrace);
                _terminate.Set();
            }
        }

        protected void SendFrame(byte[] data)
        {
            // Copies the data so the caller can reuse its array once the frame is queued.
            byte[] send = new byte[data.Length];

            Array.Copy(data, send, data.Length);

            lock (_dataWriteQueue)
            {
                _dataWriteQueue.Enqueue(send);
                _dataWriteEvent.Set();
            }
        }

        private void QueueMessageRead(ReadState readState)
        {
            byte[] bytes = new byte[readState.BytesRead];
            Array.Copy(readState.Buffer, bytes, readState.BytesRead);

            lock (_dataReadQueue)
            {                
                _dataReadQueue.Enqueue(bytes);                
                _dataReadEvent.Set();
            }
        }

        /// <summary>
        /// Reassembles frames from chunks that may split or join them; a partial frame carries over
        /// in _frame and _frameIndex between calls.
        /// </summary>
        private void ProcessMessages()
        {
            int index = 0;
            List<byte[]> readMessages = new List<byte[]>();
            
            lock(_dataReadQueue)
            {
                while (_dataReadQueue.Count > 0)
                {
                    readMessages.Add(_dataReadQueue.Dequeue());
                }
                // Reset under the same lock as the drain, so a chunk queued afterwards sets the
                // event again and is not missed.
                _dataReadEvent.Reset();
            }

            foreach(byte[] received in readMessages)
            {
                byte[] message = received;
                if (_partial != null)
                {
                    message = new byte[_partial.Length + received.Length];
                    Array.Copy(_partial, message, _partial.Length);
                    Array.Copy(received, 0, message, _partial.Length, received.Length);
                    _partial = null;
                }
                index = 0;
                while (index != message.Length)
                {
                    if (_frame != null)
                    {
                        // Enough bytes remain to finish the frame: copy only the missing part,
                        // process it, and continue with the rest of the chunk.
                        if (((message.Length - index) >= (_frame.Length - _frameIndex)))
                        {
                            Array.Copy(message, index, _frame, _frameIndex, _frame.Length - _frameIndex);
                            index += (_frame.Length - _frameIndex);
                            _frameIndex = _frame.Length;
                            ProcessFrame(_frame);
                            _frame = null;
                            _frameIndex = 0;
                        }
                        else
                        {
                            Array.Copy(message, index, _frame, _frameIndex, message.Length - index);
                            _frameIndex += (message.Length - index);
                            index = message.Length;
                        }
                    }
                    else if (IsValid(message, index)
                        && bytesToUint(message[index + 4], message[index + 5]) >= FrameHeaderSize)
                    {
                        // Allocates the whole frame, header included, and leaves index alone so
                        // the next pass copies the header in as well.
                        _frame = new byte[bytesToUint(message[index + 4], message[index + 5])];
                    }
                    else if ((message.Length - index) < FrameHeaderSize)
                    {
                        _partial = new byte[message.Length - index];
                        Array.Copy(message, index, _partial, 0, _partial.Length);
                        index = message.Length;
                    }
                    else
                    {
                        Console.WriteLine("Recovering received stream");
                        // Without a valid header at this position, skip one byte and look again,
                        // so the stream resyncs on the next magic sequence.
                        ++index;
                    }
                }
            }
        }

        private void ProcessFrame(byte[] frame)
        {
            NetworkBlock.BlockType blockType;

            if (frame == null || frame.Length < FrameHeaderSize)
            {
                return;
            }

            switch (frame[7])
            {
                case (int)NetworkBlock.BlockType.Device:
                    blockType = NetworkBlock.BlockType.Device;
                    break;
                case (int)NetworkBlock.BlockType.Sweep:
                    blockType = NetworkBlock.BlockType.Sweep;
                    break;
                case (int)NetworkBlock.BlockType.Command:
                    blockType = NetworkBlock.BlockType.Command;
                    break;
                case (int)NetworkBlock.BlockType.Message:
                    blockType = NetworkBlock.BlockType.Message;
                    break;
                default:
                    return;
            }

            Console.WriteLine("Processing {0} frame", blockType);

            // Blocks follow the header, each starting with its own 2-byte big-endian size that
            // counts those size bytes; e.g. size 0x0010 covers 16 bytes from blockIndex.
            int numBlocks = frame[8];
            int blockIndex = 9;

            for (int i = 0; i < numBlocks; i++)
            {
                if (blockIndex + 1 >= frame.Length)
                {
                    break; // message is invalid.
                }

                UInt32 size = bytesToUint(frame[blockIndex], frame[blockIndex + 1]);
                byte[] msg = new byte[size];

                try
                {                    
                    // Copying past the frame end throws ArgumentException, which stops parsing the
                    // rest of the frame.
                    Array.Copy(frame, blockIndex, msg, 0, size);
                }
                catch (ArgumentException)
                {
                    break; // message is invalid.
                }

                INetworkBlock block = NetworkMessageFactory.CreateNetworkBlock(blockType, msg);
                blockIndex += (int)size;
                ProcessBlock(block);
            }
        }

        private bool IsValid(byte[] frame, int index)
        {
            bool ret = false;
            // Needs a full 9-byte header from index on.
            if (frame != null && frame.Length >= (index + FrameHeaderSize)
                && frame[index] == 0xDE
                && frame[index + 1] == 0xCA
                && frame[index + 2] == 0xFB
                && frame[index + 3] == 0xAD)
            {
                ret = true;
            } 
            return ret;
        }

        protected abstract void ProcessBlock(INetworkBlock block);
        
        /// <summary>
        /// Big-endian pair to value, e.g. msb 0x01, lsb 0x2C gives 300.
        /// </summary>
        internal static UInt32 bytesToUint(byte msb, byte lsb)
        {
            UInt32 val;
            val = (UInt32)(msb & 0xFF);
            val <<= 8;
            val |= (UInt32)(lsb & 0xFF);
            return val;
        }

        private class WriteState
        {
            private System.Net.Sockets.NetworkStream _stream;
            private byte[] _buffer;
            private int _bytesWritten;

            public System.Net.Sockets.NetworkStream Stream
            {
                get { return _stream; }
            }

            public byte[] Buffer
            {
                get { return _buffer; }
                set { _buffer = value; }
            }

            public int BytesWritten
            {
                get { return _bytesWritten; }
                set { _bytesWritten = value; }
            }

            public WriteState(NetworkStream stream, int bufferSize)
            {
                _stream = stream;
                _buffer = new byte[bufferSize];
                _bytesWritten = 0;
            }
        }

        private class ReadState
        {
            private System.Net.Sockets.NetworkStream _stream;
            private byte[] _buffer;
            private int _bytesRead;

            public System.Net.Sockets.NetworkStream Stream
            {
                get { return _stream; }
            }

            public byte[] Buffer
            {
                get { return _buffer; }
            }

            public int BytesRead
            {
                get { return _bytesRead; }
                set { _bytesRead = value; }
            }

            public ReadState(NetworkStream stream, int bufferSize)
            {
                _stream = stream;
                _buffer = new byte[bufferSize];
                _bytesRead = 0;
            }
        }
    }
}
