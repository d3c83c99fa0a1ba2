using System;

namespace RalnoVan.Infrastructure.Services
{
    /// <summary>
    /// The flag is true from creation until disposed: a using block defers while it runs.
    /// </summary>
    public class Deferrer : IDisposable
    {
        public bool ItsDeferFlag { get; private set; }

        public Deferrer()
        {
            ItsDeferFlag = true;
        }

        public void Dispose()
        {
            ItsDeferFlag = false;
        }
    }
}
