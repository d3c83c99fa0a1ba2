/*
 * Seventeen numbered steps, Step0 to Step16, where each value equals its index.
 */
namespace App.Loading
{
    /// <summary>
    /// The byte backing type keeps each value to one byte; the largest, 16, fits easily.
    /// </summary>
    internal enum UploadStep : byte
    {
        Step0 = 0x00,

        Step1 = 0x01,

        Step2 = 0x02,

        Step3 = 0x03,

        Step4 = 0x04,

        Step5 = 0x05,

        Step6 = 0x06,

        Step7 = 0x07,

        Step8 = 0x08,

        Step9 = 0x09,

        Step10 = 0x0a,

        Step11 = 0x0b,

        Step12 = 0x0c,

        Step13 = 0x0d,

        Step14 = 0x0e,

        Step15 = 0x0f,

        Step16 = 0x10
    }
}
