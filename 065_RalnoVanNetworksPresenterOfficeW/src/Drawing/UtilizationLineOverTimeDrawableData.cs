/*
 * Declares only the fields of a partial IDrawableData type: a time span, max and min bounds, size
 * parameters, a channel, timestamped float arrays and a background color.
 */
using System;
using RalnoVan.Inssider.Models;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.NetworksPresenter.Windows.Drawing;

namespace RalnoVan.NetworksPresenter.Office.Windows.Drawing
{
    public partial class UtilizationLineOverTimeDrawableData : IDrawableData
    {
        TimeSpan timeSpan;
        float max;
        float min;
        SizeParameters sp;
        NetworkChannel networkChannel;
        System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<DateTime, float[]>> lineOverTimes;
        Color bckColor;
    }
}
