using System;

namespace RalnoVan.Infrastructure.Services
{
    /// <summary>
    /// The flag goes false to true when disposed and never goes back.
    /// </summary>
    public class Deferrer : IDisposable
    {
        public bool ItsDeferFlag { get; private set; }

        public Deferrer()
        {
            ItsDeferFlag = false;
        }

        public void Dispose()
        {
            ItsDeferFlag = true;
        }
    }
}
