/// <summary>
/// Size and capability flags of a stream.
/// </summary>
internal interface IStreamInfo
{
    long Length { get; }

    bool CanSeek { get; }

    bool CanWrite { get; }
}
