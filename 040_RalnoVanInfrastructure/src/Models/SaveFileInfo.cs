/*
 * Carries the options for a save-file prompt. The default name, extension, filter and starting
 * filter index are fixed at construction. The chosen file name and filter index can be changed by
 * callers afterwards.
 */
#region


#endregion

namespace RalnoVan.Infrastructure.Models
{
    public class SaveFileInfo
    {
        private string _defaultFileName;
        private string _defaultExt;
        private string _filter;
        private string _saveFileName;
        private int _filterIndex;

        public string ItsDefaultFileName
        {
            get => _defaultFileName;
            private set => _defaultFileName = value;
        }

        public string ItsDefaultExt
        {
            get => _defaultExt;
            private set => _defaultExt = value;
        }

        public string ItsFilter
        {
            get => _filter;
            private set => _filter = value;
        }

        public string ItsSaveFileName
        {
            get => _saveFileName;
            set => _saveFileName = value;
        }

        public int ItsFilterIndex
        {
            get => _filterIndex;
            set => _filterIndex = value;
        }

        /// <summary>
        /// With no arguments, the filter is "*" and the index is 1, while the name and extension
        /// are empty strings; ItsSaveFileName stays null until a caller sets it.
        /// </summary>
        public SaveFileInfo(string defaultFilename = "", string defaultExt = "", string filter = "*", int filterIndex = 1)
        {
            ItsDefaultFileName = defaultFilename;
            ItsDefaultExt = defaultExt;
            ItsFilter = filter;
            ItsFilterIndex = filterIndex;
        }
    }
}
