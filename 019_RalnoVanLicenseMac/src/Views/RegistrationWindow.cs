/*
 * Native window class registered with the Objective-C runtime as RegistrationWindow; both
 * construction paths, from an existing handle or from an archive, run the empty Initialize.
 */
using AppKit;
using Foundation;

namespace RalnoVan.License.Mac.Views
{
    [Register("RegistrationWindow")]
    public class RegistrationWindow : NSWindow
    {
        public RegistrationWindow (System.IntPtr handle) 
            : base(handle)
        { 
            Initialize();
        }

        [Export ("initWithCoder:")]
        public RegistrationWindow (NSCoder coder)
            : base(coder)
        { 
            Initialize ();
        }

        void Initialize() {
        }

        void DoNothing() {
        }
    }
}
