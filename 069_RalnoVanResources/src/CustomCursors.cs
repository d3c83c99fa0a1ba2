/*
 * Builds two Windows Forms cursors from embedded resource bytes on first access and caches each in
 * a static field, so later reads of a property return the same Cursor instance.
 */
using System.IO;
using System.Windows.Forms;

namespace RalnoVan.Resources
{
    public static class CustomCursors
    {
        private static Cursor _handGrabCursor;
        private static Cursor _handSelectCursor;

        public static Cursor ItsHandGrabCursor
        {
            get
            {
                if (_handGrabCursor == null)
                {
                    // Cursor reads its data from a stream, so the resource bytes are wrapped in a
                    // MemoryStream.
                    _handGrabCursor = new Cursor(new MemoryStream(Properties.Resources.HandGrabDrag));
                }
                return _handGrabCursor;
            }
        }

        public static Cursor ItsHandPointerCursor
        {
            get
            {
                if (_handSelectCursor == null)
                {
                    _handSelectCursor = new Cursor(new MemoryStream(Properties.Resources.HandPointer));
                }
                return _handSelectCursor;
            }
        }
    }
}
