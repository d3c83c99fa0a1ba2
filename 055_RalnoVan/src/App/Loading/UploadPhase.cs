/*
 * Five upload phases numbered 0 to 4, running from Idle to Done.
 */
namespace App.Loading
{
    internal enum UploadPhase
    {
        Idle = 0x0000,

        Connecting = 0x0001,

        Sending = 0x0002,

        Waiting = 0x0003,

        Done = 0x0004
    }
}
