using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Timers;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Throughput.Enums;
using RalnoVan.Throughput.Events;
using RalnoVan.Throughput.Interfaces;
using RalnoVan.Throughput.Models;
using RalnoVan.Throughput.Services;
using Timer = System.Timers.Timer;

namespace RalnoVan.Throughput.NetworkDiagnosticTests
{
    /// <summary>
    /// NDT Upload Test
    /// Websocket Testing Step:  Upload NDT Throughput Test
    /// 1.) Upload 1 megabyte of data continuelly for 10 seconds
    /// 2.) Get the test result from the server
    /// Reference: https://github.com/m-lab/ndt-server/blob/main/ndt_protocol.md
    /// </summary>
    internal class UploadTest : INetworkDiagnosticTest
    {
        // const for websocket connection
        private const int DATA_TO_SEND_LENGTH = 1048576; // 1 megabyte
        /// <summary>
        /// The upload connection uses the same host as the control connection but the port the
        /// server gives in TestPrepare.
        /// </summary>
        private const string WEBSOCKET_PROTOCOL = "wss://";
        private const string WEBSOCKET_SUB_PROTOCOL = "c2s";

        // const for internal state control
        private const int TEST_DURATION = 10000;
        /// <summary>
        /// Progress events are published at most once per this many milliseconds.
        /// </summary>
        private const int UPDATE_GAP_DURATION = 1000; // test result's contact time to updating ui

        // dynamic random generated data sent to server
        private byte[] _dataToSend;

        // internal state
        private UploadTestStates _currentTestState = UploadTestStates.WaitForTestPrepare;

        // server
        private readonly string _websocketServer;
        private ConnectionWrapper _c2sTestConnection = null;

        // test content control 
        private readonly Timer _dataSendTimer;
        private DateTime _testStartTime;
        private DateTime _nextUpdateTime;
        private readonly IEventAggregator _eventAggregator;

        // test result
        private long _sentTestBytes;

        // sync between timer event data send and receiving message from server
        private object _lockObject = new object();

        // throttle c2s send speed
        private bool _dataSendCompletedFlag = true;
        /// <summary>
        /// Together with the time limit, this stops the send timer.
        /// </summary>
        private bool _testMessageCompletedFlag = false; // set to true when the server has sent its upload speed

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="websocketServer"></param>
        /// <param name="eventAggregator"></param>
        public UploadTest(string websocketServer, IEventAggregator eventAggregator)
        {
            _websocketServer = websocketServer;
            _eventAggregator = eventAggregator;
            // dataSendTimer is for send speed throttle and notifying ui with send predicted speed
            _dataSendTimer = new Timer(1);
            _dataSendTimer.Elapsed += SendTestData;
            _dataSendTimer.AutoReset = true;
            _testStartTime = DateTime.Now;
            _sentTestBytes = 0;
            InitializeData();
        }

        /// <summary>
        /// generate 1 megabyte data of printable characters
        /// </summary>
        private void InitializeData()
        {
            _dataToSend = new byte[DATA_TO_SEND_LENGTH];
            for (var i = 0; i < DATA_TO_SEND_LENGTH; i++)
            {
                // Each byte is in the printable range 32..125. Example: i = 1 gives 32 + 101 % 94
                // = 39.
                _dataToSend[i] = Convert.ToByte(32 + (i * 101) % 94);
            }
        }

        /// <summary>
        /// Public function to drive the test
        /// </summary>
        /// <param name="messageType"></param>
        /// <param name="messageContent"></param>
        /// <returns>true if the test completed, otherwise return false</returns>
        public bool RunTest(NetworkDiagnosticTestMessages messageType,
            NetworkDiagnosticTestMessageContent messageContent)
        {
            if (_currentTestState == UploadTestStates.WaitForTestPrepare &&
                messageType == NetworkDiagnosticTestMessages.TestPrepare)
            {
                // when prepare message comes, server may have a websocket url and let user connect to perform upload speed test
                var websocketUrl = GetServerUrl(messageContent.ItsMessage);
                _c2sTestConnection = InitializeTestConnection(websocketUrl);
                if (!_c2sTestConnection.OpenConnection())
                {
                    HandleC2STestFailure("Unable to open C2S test connection");
                    // Returning true makes the service drop this test and move to the next one in
                    // the queue.
                    return true;
                }

                Trace.TraceInformation("C2S Test connection opened");
                _currentTestState = UploadTestStates.WaitForTestStart;
            }
            else if (_currentTestState == UploadTestStates.WaitForTestStart &&
                     messageType == NetworkDiagnosticTestMessages.TestStart)
            {
                // when test start command comes, starts sending random printable characters to server
                _testStartTime = DateTime.Now;
                _nextUpdateTime = _testStartTime.AddMilliseconds(UPDATE_GAP_DURATION);
                _dataSendTimer.Start();
                _currentTestState = UploadTestStates.WaitForTestMessage;
            }
            else if (_currentTestState == UploadTestStates.WaitForTestMessage &&
                     messageType == NetworkDiagnosticTestMessages.TestMessage)
            {
                // when test messages come, message completed flag set to true, sending process should terminate wait for test complete message
                _testMessageCompletedFlag = true;
                // If parsing fails the completed event reports 0.
                var s2cMessageSpeedResult = 0.0;
                try
                {
                    // read server's testing results and notify UI
                    s2cMessageSpeedResult = Convert.ToDouble(messageContent.ItsMessage, CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    Trace.TraceWarning("Unable to parse C2S NDT test result: {0}", e.Message);
                }

                _currentTestState = UploadTestStates.WaitForTestFinalize;
                _eventAggregator?.GetEvent<UploadTestCompletedEvent>()
                    .Publish(new UploadTestEventArgs(s2cMessageSpeedResult, 100));
            }
            else if (_currentTestState == UploadTestStates.WaitForTestFinalize &&
                     messageType == NetworkDiagnosticTestMessages.TestFinalize)
            {
                // when test complete message comes, close connection to terminate test
                _currentTestState = UploadTestStates.TestFinished;
                // The lock makes close wait for any in-flight timer send to finish.
                lock (_lockObject)
                {
                    _c2sTestConnection.CloseConnection();
                }

                Trace.TraceInformation("C2S Test completed");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Initialize a wrapped websocket connection for test
        /// </summary>
        /// <param name="connectionUrl"></param>
        /// <returns></returns>
        private ConnectionWrapper InitializeTestConnection(string connectionUrl)
        {
            var connection = new ConnectionWrapper(connectionUrl, WEBSOCKET_SUB_PROTOCOL);
            connection.OnConnectionError += HandleConnectionError;
            return connection;
        }

        // from server's message of port number to upload test, find the websocket url
        private string GetServerUrl(string port)
        {
            return WEBSOCKET_PROTOCOL + _websocketServer + ":" + port + "/ndt_protocol";
        }

        /// <summary>
        /// On connection error, notify upper level the test is failed
        /// </summary>
        /// <param name="errorMessage"></param>
        private void HandleConnectionError(string errorMessage)
        {
            HandleC2STestFailure(errorMessage);
        }

        /// <summary>
        /// Test data sending & notifying callback
        /// </summary>
        private void SendTestData(object sender = null, ElapsedEventArgs e = null)
        {
            var nowTime = DateTime.Now;
            var testElapsed = nowTime.Subtract(_testStartTime);
            // The timer is stopped, but this tick still sends one more block.
            if (testElapsed.TotalMilliseconds > TEST_DURATION || _testMessageCompletedFlag == true)
            {
                // totally send 10 seconds at most, if server doesn't give us a message
                _dataSendTimer.Stop();
            }

            // This check is outside the lock, so a tick that arrives during a send is skipped
            // rather than queued.
            if (_dataSendCompletedFlag == true)
            {
                lock (_lockObject)
                {
                    if (_c2sTestConnection.ItsCurrentConnectionState == ConnectionState.Open)
                    {
                        try
                        {
                            _dataSendCompletedFlag = false;
                            if (_c2sTestConnection.SendData(_dataToSend))
                            {
                                _sentTestBytes += _dataToSend.Length;
                            }

                            _dataSendCompletedFlag = true;

                            if (DateTime.Compare(nowTime, _nextUpdateTime) > 0 &&
                                _testMessageCompletedFlag == false) // within 1 second to the last result message
                            {
                                // display sending speed
                                var bits = 8 * _sentTestBytes;
                                testElapsed = nowTime.Subtract(_testStartTime);
                                // Kilobits per second. Example: 10 MB sent in 5 s gives 8·10485760
                                // / 5 / 1000 ≈ 16777 kbps.
                                var sendSpeed = bits / testElapsed.TotalSeconds / 1000;
                                testElapsed = nowTime.Subtract(_testStartTime);
                                // Progress is capped at 100 percent once 10 seconds have passed.
                                var progress =
                                    Math.Min(testElapsed.TotalMilliseconds / TEST_DURATION, 1.0) * 100;
                                _eventAggregator?.GetEvent<UploadTestProgressEvent>()
                                    .Publish(new UploadTestEventArgs(sendSpeed, progress));
                                _nextUpdateTime = nowTime.AddMilliseconds(UPDATE_GAP_DURATION);
                            }
                        }
                        catch (Exception exception)
                        {
                            _dataSendCompletedFlag = true;
                            Trace.TraceWarning("Unable to send C2S test data: {0}", exception.Message);
                        }
                    }
                }
            }
        }

        private void HandleC2STestFailure(string message = "")
        {
            // When Tests Fail.. ALWAYS NOTIFY ALL TESTS!
            Trace.TraceWarning("C2S test failed: {0}", message);
            _eventAggregator?.GetEvent<UploadTestFailedEvent>().Publish(null);
            if (_c2sTestConnection != null)
            {
                _c2sTestConnection.CloseConnection();
            }
        }
    }
}
