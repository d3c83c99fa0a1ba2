namespace RalnoVan.NetworksPresenter.Windows.Models
{
    using RalnoVan.Infrastructure.ViewModels;
    using RalnoVan.NetworksPresenter.Windows.Enums;
    using System;
    using System.Windows;

    /// <summary>
    /// FlyingEnvelopItem class gets timespan and envelope type.
    /// Then gets timespan to form a duration of timeline for the animation of flying envelop items.
    /// </summary>
    public class FlyingEnvelopItem : NotificationObject
    {
        private readonly Duration _ItsDuration;

        private readonly EnvelopeType _ItsEnvelopeType;

        public Duration ItsDuration
        {
            get { return _ItsDuration; }
        }

        public EnvelopeType ItsEnvelopeType
        {
            get { return _ItsEnvelopeType; }
        }

        public FlyingEnvelopItem(TimeSpan timeSpan, EnvelopeType type)
        {
            _ItsDuration = new Duration(timeSpan);
            _ItsEnvelopeType = type;
        }
    }
}
