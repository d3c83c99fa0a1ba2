/*
 * Lazily builds and caches one table header formatter. Its background, selected, border and
 * foreground colours come from MacssiderColorFactory and are converted to NSColor, and it hides
 * the borders of empty header cells. The private constructor leaves the static property as the
 * only way to get the formatter.
 */
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Infrastructure.Mac.UI;
using RalnoVan.NetworksPresenter.Mac.Services;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    public class MacssiderTableHeaderFormatterFactory
    {
        private static TableHeaderFormatter formatter;
        public static TableHeaderFormatter DefaultFormatter
        {
            get
            {
                // Builds the formatter on the first read and returns that same instance on every
                // later read. Every caller of DefaultFormatter therefore shares one object, and
                // changing a property on it affects them all.
                return formatter ?? (formatter = BuildFormatter());
            }
        }

        private MacssiderTableHeaderFormatterFactory()
        { }

        private static TableHeaderFormatter BuildFormatter()
        {
            return new TableHeaderFormatter
            {
                ItsBackgroundColor = MacssiderColorFactory.TableHeaderBgColor.ToNSColor(),
                ItsBackgroundSelectedColor = MacssiderColorFactory.TableHeaderBgSelectedColor.ToNSColor(),
                ItsBorderColor = MacssiderColorFactory.TableHeaderBorderColor.ToNSColor(),
                ItsForegroundColor = MacssiderColorFactory.TableHeaderFgColor.ToNSColor(),
                ItsHideEmptyCellBorderFlag = true
            };
        }
    }
}
