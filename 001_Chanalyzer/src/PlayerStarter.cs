using System;

using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Interface;
using RalnoVan.Local.Wifi.Interface;
using RalnoVan.Model;
using RalnoVan.Model.Interface;

/// <summary>
/// Starts live or recorded playback.
/// </summary>
internal static class PlayerStarter
{
    /// <summary>
    /// Handles the play pause changed data model event.
    /// </summary>
    /// <param name="dataPlayer">The data player.</param>
    /// <param name="wifiDeviceManager">The wifi device manager.</param>
    /// <param name="dataModel">The data model.</param>
    /// <param name="dateTimeProvider">The DateTime provider.</param>
    /// <param name="isPlaying">If set to <c>true</c> is playing.</param>
    internal static void StartPlayer(
        IDataPlayer dataPlayer,
        IWifiDeviceManager wifiDeviceManager,
        IDataModel dataModel,
        ICurrentDateTimeProvider dateTimeProvider,
        bool isPlaying)
    {
        // Live data always seeks to the current time and plays, whatever isPlaying says; isPlaying
        // only decides whether the Wi-Fi device is started.
        if (dataModel.IsLive())
        {
            if (isPlaying)
            {
                wifiDeviceManager.Start();
            }

            dataPlayer.SeekToTime(dateTimeProvider.GetCurrentDateTime(), false);
            dataPlayer.Play();
            return;
        }

        // Recorded data pauses the Wi-Fi device and stops the player.
        wifiDeviceManager.Pause();
        // The cursor time is read before Stop so that playback can resume from the same point.
        DateTime cursorTime = dataModel.GetCursorPositionTime();
        dataPlayer.Stop();
        dataPlayer.SeekToTime(cursorTime, true);
    }
}
