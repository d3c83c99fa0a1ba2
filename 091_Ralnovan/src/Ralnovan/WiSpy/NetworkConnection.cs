using System;
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;
using System.Diagnostics;

namespace Ralnovan.WiSpy
{
	/// <summary>
	/// Encapsulates a TcpClient with thread safe methods for sending and receiving frames.
	/// </summary>
	public abstract class NetworkConnection
	{
		#region constants
		private const int ThreadTimeout = 2000;
		private const int BufferSize = 1000;
		#endregion

		#region fields
		protected TcpClient _client = null;
		private Thread _receiveThread = null;
		private Thread _writeThread = null;
		private ManualResetEvent _terminate = null;
		private ManualResetEvent _dataReadEvent = null;
		private ManualResetEvent _dataWriteEvent = null;
		private WaitHandle[] _waitReadHandles = null;
		private WaitHandle[] _waitWriteHandles = null;
		private Queue<byte[]> _dataReadQueue = null;
		private Queue<byte[]> _dataWriteQueue = null;
		private byte[] _frame = null;
		private int _frameIndex = 0;
		private byte[] _partial = null;
		#endregion

		/// <summary>
		/// Constructs a connection to be used by Client and Server.
		/// </summary>
		/// <param name="client">the connected tcp client</param>
		public NetworkConnection(TcpClient client)
		{
			_client = client;

			_terminate = new ManualResetEvent(false);
			_dataReadEvent = new ManualResetEvent(false);
			_dataWriteEvent = new ManualResetEvent(false);
			_waitReadHandles = new WaitHandle[2] { _terminate, _dataReadEvent };
			_waitWriteHandles = new WaitHandle[2] { _terminate, _dataWriteEvent };

			_dataReadQueue = new Queue<byte[]>();
			_dataWriteQueue = new Queue<byte[]>();
		}

		#region properties
		/// <summary>
		/// Returns the current tcp client.
		/// </summary>
		public TcpClient Client
		{
			get { return _client; }
		}
		#endregion

		#region public operations

		/// <summary>
		/// Starts the send and receive threads.
		/// </summary>
		public void Start()
		{
			_receiveThread = new Thread(Receive);
			_receiveThread.IsBackground = true;
			_receiveThread.Start();

			_writeThread = new Thread(Send);
			_writeThread.IsBackground = true;
			_writeThread.Start();
		}

		/// <summary>
		/// Stops the send and receive threads.
		/// </summary>
		public void Stop()
		{
			if (_client.Connected)
			{
				_terminate.Set();

				if (!_writeThread.Join(ThreadTimeout))
				{
					_writeThread.Abort();
					_writeThread = null;
				}

				if (!_receiveThread.Join(ThreadTimeout))
				{
					_receiveThread.Abort();
					_receiveThread = null;

					_client.Close();
				}

				_terminate.Reset();
			}	
		}

		#endregion

		#region private operations

		private class ReadState
		{
			NetworkStream _stream;
			byte[] _buffer;
			int _bytesRead;

			public NetworkStream Stream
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

		private class WriteState
		{
			NetworkStream _stream;
			byte[] _buffer;
			int _bytesWritten;

			public NetworkStream Stream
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

		/// <summary>
		/// Receive messages sent from the connected client. Use BeginRead/EndRead methods to avoid blocking and minimize thead pool use.
		/// While it is waiting for a message, it also processes messages that have been completely received.
		/// </summary>
		private void Receive()
		{
			try
			{
				ReadState readState = new ReadState(_client.GetStream(), BufferSize);
				IAsyncResult result = readState.Stream.BeginRead(readState.Buffer, 0, readState.Buffer.Length, 
					new AsyncCallback(ReceiveCallback), readState);

				while (true)
				{
					int signal = WaitHandle.WaitAny(_waitReadHandles);

					if (0 == signal)
					{
						break; // exit the thread.
					}
					ProcessMessages();
				}

			}
			catch {} // exit the thread
			finally
			{
				if (_client.Connected)
				{
					_client.Close();
				}
			}
		}

		/// <summary>
		/// Handle the callback from the asynchronous stream read. Adds the received bytes to the queue of data received.
		/// </summary>
		private void ReceiveCallback(IAsyncResult state)
		{
			ReadState readState = (ReadState)state.AsyncState;
			try
			{
				readState.BytesRead = readState.Stream.EndRead(state);
				if (0 < readState.BytesRead)
				{
					QueueMessageRead(readState);
					Console.WriteLine("Message received : {0}, Length {1}", DateTime.Now.ToLongTimeString(), readState.BytesRead);
				}
				else
				{
					_terminate.Set();
					return;
				}
				IAsyncResult result = readState.Stream.BeginRead(readState.Buffer, 0, readState.Buffer.Length, 
					new AsyncCallback(ReceiveCallback), readState);
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: {0} {1}", e.Message, e.StackTrace);
				_terminate.Set();
			}
		}

		/// <summary>
		/// Sends messages from a serial queue of frames.  Waits for a frame, or for the client to terminate.
		/// </summary>
		private void Send()
		{
			try
			{
				WriteState writeState = new WriteState(_client.GetStream(), BufferSize);
				while (true)
				{
					int signal = WaitHandle.WaitAny(_waitWriteHandles);
					if (0 == signal)
					{
						break; // exit the thread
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
						if (null != buffer)
						{
							writeState.Buffer = buffer;
							IAsyncResult result = writeState.Stream.BeginWrite(writeState.Buffer, 0, writeState.Buffer.Length,
								new AsyncCallback(SendCallback), writeState);
							Console.WriteLine("Sending {0} bytes", writeState.Buffer.Length);
							result.AsyncWaitHandle.WaitOne();
						}
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: {0} {1}", e.Message, e.StackTrace);
			}
			finally
			{
			}
		}

		/// <summary>
		/// Completes a call to BeginWrite.  If there is more data to send it signals the send thread to keep sending.
		/// </summary>
		private void SendCallback(IAsyncResult state)
		{
			WriteState writeState = (WriteState)state.AsyncState;
			try
			{
				writeState.Stream.EndWrite(state);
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

		/// <summary>
		/// Thread safe method to send a frame.
		/// </summary>
		protected void SendFrame(byte[] data)
		{
			byte[] frame = new byte[data.Length];
			Array.Copy(data, frame, data.Length);
			lock (_dataWriteQueue)
			{
				_dataWriteQueue.Enqueue(frame);
				_dataWriteEvent.Set();
			}
		}

		/// <summary>
		/// Thread safely queues a read message for processing.
		/// </summary>
		private void QueueMessageRead(ReadState readState)
		{
			byte[] message = new byte[readState.BytesRead];
			Array.Copy(readState.Buffer, message, readState.BytesRead);
			lock (_dataReadQueue)
			{
				_dataReadQueue.Enqueue(message);
				_dataReadEvent.Set();
			}
		}

		/// <summary>
		/// Processses all available messages.  It aggregates all the available messages from the data read queue into
		/// a local list.  Once the lock is released, it then processes the resulting list.  This minimizes lock contention.
		/// </summary>
		private void ProcessMessages()
		{
			int index = 0;
			List<byte[]> messages = new List<byte[]>();
			lock (_dataReadQueue)
			{
				while (_dataReadQueue.Count > 0)
				{
					messages.Add(_dataReadQueue.Dequeue());
				}
				_dataReadEvent.Reset();
			}

			foreach (byte[] received in messages)
			{
				byte[] message = received;
				if (null != _partial)
				{
					message = new byte[_partial.Length + received.Length];
					Array.Copy(_partial, message, _partial.Length);
					Array.Copy(received, 0, message, _partial.Length, received.Length);
					_partial = null;
				}
				index = 0;
				while (index != message.Length)
				{
					if (null != _frame)
					{
						if ((message.Length - index) >= (_frame.Length - _frameIndex))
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
					else
					{
						if (IsValid(message, index))
						{
							_frame = new byte[bytesToUint(message[index + 4], message[index + 5])];
						}
						else if ((message.Length - index) < 9)
						{
							_partial = new byte[message.Length - index];
							Array.Copy(message, index, _partial, 0, _partial.Length);
							index = message.Length;
						}
						else
						{
							Console.WriteLine("Recovering received stream");
							index++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Processes a complete frame, and dispatches it the handler for the blocks of the frame.
		/// </summary>
		private void ProcessFrame(byte[] frame)
		{
			NetworkBlock.BlockType blockType;
			if (frame.Length < 9)
			{
				return; // drop the frame
			}
			switch (frame[7])
			{
				case (byte)NetworkBlock.BlockType.Device:
					blockType = NetworkBlock.BlockType.Device;
					break;

				case (byte)NetworkBlock.BlockType.Sweep:
					blockType = NetworkBlock.BlockType.Sweep;
					break;

				case (byte)NetworkBlock.BlockType.Command:
					blockType = NetworkBlock.BlockType.Command;
					break;

                case (byte)NetworkBlock.BlockType.Message:
                    blockType = NetworkBlock.BlockType.Message;
                    break;

				default:
					return; // drop the frame
			}
			Console.WriteLine("Processing {0} frame", blockType);

			int index = 8;
			byte numBlocks = frame[index];
			index++;
			for (int i = 0; i < numBlocks; i++)
			{
				if (frame.Length < (index + 2))
				{
					return;
				}
				uint blockLength = bytesToUint(frame[index], frame[index + 1]);
				if (frame.Length < (index + blockLength))
				{
					return;
				}
				byte[] block = new byte[blockLength];
				Debug.Assert((frame.Length >= (index + blockLength)));
				try
				{
					Array.Copy(frame, index, block, 0, blockLength);
				}
				catch (ArgumentException)
				{
					return;
				}
				INetworkBlock networkBlock = NetworkMessageFactory.CreateNetworkBlock(blockType, block);
				index += (int)blockLength;
				ProcessBlock(networkBlock);
			}
		}

		/// <summary>
		/// Processes a single received network block.
		/// </summary>
		/// <param name="block">the network block</param>
		protected abstract void ProcessBlock(INetworkBlock block);

		/// <summary>
		/// Determine if the data at the index of the frame is valid.  Valid data has a sync of "decafbad" and a length of 9 or greater.
		/// </summary>
		private bool IsValid(byte[] frame, int index)
		{
			bool valid = ((null != frame) && ((index + 9) <= frame.Length) && 222 == frame[index + 0] && 202 == frame[index + 1] && 251 == frame[index + 2] && 173 == frame[index + 3] && 9 <= bytesToUint(frame[index + 4], frame[index + 5]));
			return valid;
		}

		/// <summary>
		/// Convert most signficant byte and least signficant byte into a 32 bit value.
		/// </summary>
		internal static uint bytesToUint(byte msb, byte lsb)
		{
			uint result = ((uint)msb & (uint)0xFF);
			result = (result << 8);
			result |= ((uint)lsb & (uint)0xFF);
			return result;
		}
		#endregion
	}
}
