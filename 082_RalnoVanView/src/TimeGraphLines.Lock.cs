namespace RalnoVan.View
{
    public partial class TimeGraphLines
    {
        private readonly object itsLockObject = new object();

        /// <summary>
        /// Held by a graph view while it reads the line list.
        /// </summary>
        public object ItsLockObject
        {
            get { return itsLockObject; }
        }
    }
}
