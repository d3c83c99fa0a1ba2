using RalnoVan.SweepDeviceBase.Models;
using System;
using RalnoVan.Controller;
using RalnoVan.View;
using RalnoVan.Enum;
using RalnoVan.View.DataContext;

namespace RalnoVan.Helper
{
    /// <summary>
    /// Basic struct for an interferer identifier that can be drawn. This holds the relevent information
    /// to make it workable.
    /// </summary>
    public class DrawableInterfererIdentifier
    {
        #region Properties
        /// <summary>
        /// Frequency resolution used to scale the identifier along the x axis.
        /// </summary>
        public float ItsFreqRes { get; set; }

        /// <summary>
        /// Used to know where to draw to on the y axis.
        /// </summary>
        public int ItsHeight { get; set; }

        /// <summary>
        /// Used to ensure the identifier does not draw off the view.
        /// </summary>
        public bool ItsInBoundsFlag { get; set; }

        /// <summary>
        /// When there are many Identifiers, this is used to track which is the one that the user is currently
        /// selecting. This is usually used for display purposes.
        /// </summary>
        public bool ItsSelectedFlag { get; set; }
        /// <summary>
        /// Name of the Identifier.
        /// </summary>
        public string ItsName { get; set; }

        /// <summary>
        /// Array of the RSSI Values that make up this identifer line. 
        /// </summary>
        public int[] ItsRssiLine { get; set; }

        /// <summary>
        /// Used to scale the strength of the RSSI values (or the height of the Identifier) relative to the ratio of the view's height.
        /// </summary>
        public float ItsScale { get; set; }

        /// <summary>
        /// Rectangle with the hight and width of the view of the context of the identifier being
        /// used in question. Changes with drag and zoom events. View decides what context it wants to show this in.
        /// </summary>
        public ViewContext ItsViewContext { get; set; }

        /// <summary>
        /// Contains the characteristics associated 
        /// with the gritty data specifics and their graphical representations or operations. Contains ceiling, 
        /// rssi, conversion factors (like pixels to dBm).
        /// </summary>
        public DensityMapDefinition ItsDensityMapDefinition { get; set; }

        /// <summary>
        /// Gets the configured WiSpy device data.
        /// </summary>
        /// 
        /// <remarks>
        /// Stores information about the current configuration settings and the device itself, such as device name.
        /// </remarks>
        public ConfigDataDefinition ItsConfigDataDefinition { get; set; }

        /// <summary>
        /// Context describing the Y axis in this app. This is a 
        /// structured way of storing data (primarially used in the view).
        /// </summary>
        public AxisDescriptor ItsYAxisDescriptor { get; set; }

        /// <summary>
        /// Metric assumptions for the converting of any frequency-relevant data.
        /// </summary>
        public FrequencyDescriptor ItsFrequencyDescriptor { get; set; }
        #endregion
    }
}
