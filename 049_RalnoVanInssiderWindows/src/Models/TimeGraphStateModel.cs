/*
 * Serializable record of one time graph type and whether it is selected. The [Serializable] mark
 * lets both private fields be written out and read back.
 */
using RalnoVan.Inssider.Windows.Enums;
using System;

namespace RalnoVan.Inssider.Windows.Models
{
    [Serializable]
    public class TimeGraphStateModel
    {
        private TimeGraphsType _timeGraphType;
        private bool _selected;

        public TimeGraphsType ItsTimeGraphType
        {
            get { return _timeGraphType; }
            set { _timeGraphType = value; }
        }

        public bool ItsSelectedFlag
        {
            get { return _selected; }
            set { _selected = value; }
        }
    }
}
