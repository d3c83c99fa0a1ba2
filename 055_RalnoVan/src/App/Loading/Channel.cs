/*
 * Names four channels with consecutive values from 0 to 3.
 */
namespace App.Loading
{
    internal enum Channel
    {
        Primary = 0x00000000,

        Secondary = 0x00000001,

        Tertiary = 0x00000002,

        Quaternary = 0x00000003
    }
}
