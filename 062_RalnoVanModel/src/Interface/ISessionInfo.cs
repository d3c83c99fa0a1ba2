using System;
using System.Collections.Generic;

namespace RalnoVan.Model.Interface
{
    /// <summary>
    /// Represents the session information that has been requested. 
    /// This object holds all of the data for the session type screen. 
    /// This is loaded into memory, and isn't designed for extremely 
    /// high speeds of changes (possibly once every 15 minutes). 
    /// </summary>
    public interface ISessionInfo
    {
        /// <summary>
        /// Session duration, calculated when the window is calculated.
        /// </summary>
        TimeSpan ItsDuration { get; set; }

        /// <summary>
        /// Database ID
        /// </summary>
        int ItsKey { get; }

        /// <summary>
        /// sweep is stored on memory and in the database.
        /// </summary>
        bool ItsLiveFlag { get; set; }

        /// <summary>
        /// Name of the session, set by the user.
        /// </summary>
        string ItsName { get; set; }

        /// <summary>
        /// All notes tracked by this session.
        /// </summary>
        List<Note> ItsNotes { get; set; }

        /// <summary>
        /// This session's start time, calculated when the window is calculated.
        /// </summary>
        DateTime ItsStartTime { get; set; }

        /// <summary>
        /// This session has been rendered. We can't ever render a non-live sweep.
        /// </summary>
        int ItsSweepCount { get; set; }
    }
}
