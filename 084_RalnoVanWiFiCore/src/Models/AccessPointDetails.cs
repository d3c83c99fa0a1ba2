/*
 * Describes one access point as up to three band radios (2.4, 5 and 6 GHz) plus an id, alias and
 * vendor. Its first-seen time has no setter: each radio setter passes the new radio to
 * setFirstSeenDateTime, which keeps the earliest first-seen time of any radio ever assigned.
 */
using RalnoVan.WiFi;
using RalnoVan.WiFi.Core.Interfaces;

using System;
using System.Collections.Concurrent;

namespace RalnoVan.WiFi.Core.Models
{
    public partial class AccessPointDetails : IAccessPointDetails
    {
        private int _id;
        private string _alias;
        private IApRadioDetails _twoFourGhzRadio = null;
        private IApRadioDetails _fiveGhzRadio = null;
        private IApRadioDetails _sixGhzRadio = null;
        private string _vendor;
        private DateTime _firstSeenDateTime;

        public int ItsId { get => _id; set => _id = value; }

        public string ItsAlias { get => _alias; set => _alias = value; }

        public string ItsVendor { get => _vendor; set => _vendor = value; }

        public DateTime ItsFirstSeenDateTime { get => _firstSeenDateTime; }

        public IApRadioDetails ItsTwoFourGhzRadio
        {
            get => _twoFourGhzRadio;
            set
            {
                _twoFourGhzRadio = value;
                setFirstSeenDateTime(_twoFourGhzRadio);
            }
        }

        public IApRadioDetails ItsFiveGhzRadio
        {
            get => _fiveGhzRadio;
            set
            {
                _fiveGhzRadio = value;
                setFirstSeenDateTime(_fiveGhzRadio);
            }
        }

        public IApRadioDetails ItsSixGhzRadio
        {
            get => _sixGhzRadio;
            set
            {
                _sixGhzRadio = value;
                setFirstSeenDateTime(_sixGhzRadio);
            }
        }

        private void setFirstSeenDateTime(IApRadioDetails radio)
        {
            if (radio == null)
            {
                return;
            }
            // DateTime.MinValue marks that no radio has been recorded yet. Example: radios first
            // seen at 10:00, then 09:30, then 11:00 leave 09:30. A null radio, or replacing a
            // radio, never moves the time later.
            if (_firstSeenDateTime == DateTime.MinValue ||
                radio.ItsFirstSeenDateTime < _firstSeenDateTime)
            {
                _firstSeenDateTime = radio.ItsFirstSeenDateTime;
            }
        }
    } // AccessPointDetails
} // namespace
