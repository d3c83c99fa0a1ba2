/*
 * Saves and restores the layout of DataGrid columns (display order, pixel width and visibility)
 * through an IAppSettingsAccessor. Each setting is named by the column's dictionary key followed
 * by a fixed suffix. Restore methods read settings and apply them to the columns, and save methods
 * copy column state back into settings. The combined methods only group individual steps, and the
 * restore groups apply the index first.
 */
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Interfaces;


using System.Collections.Generic;

namespace RalnoVan.Infrastructure.Windows.Services {
    public class DataGridSettingsHandler {
        /// <summary>
        /// Each key is used as a prefix for setting names, so the key "Name" gives "NameIndex",
        /// "NameWidth" and "NameVisibilityFlag".
        /// </summary>
        private readonly Dictionary<string, DataGridColumn> _columns;
        private readonly IAppSettingsAccessor _settingsAccessor;

        private const string DISPLAY_INDEX = "Index";
        private const string VISIBILITY = "VisibilityFlag";
        private const string SIZE = "Width";

        public DataGridSettingsHandler(Dictionary<string, DataGridColumn> columns, IAppSettingsAccessor settingsAccessor) {
            _columns = columns;
            _settingsAccessor = settingsAccessor;
        }

        public void RestoreColumnsSettings() {
            RestoreColumnsIndex();
            RestoreColumnsWidth();
            RestoreColumnsVisibility();
        }

        public void RestoreColumnsIndexAndVisibility() {
            RestoreColumnsIndex();
            RestoreColumnsVisibility();
        }

        public void RestoreColumnsIndexAndWidth() {
            RestoreColumnsIndex();
            RestoreColumnsWidth();
        }

        public void RestoreColumnsIndex() {
            int maxIndex = 0;
            int index;
            // Saved index mapped to column key. If two columns saved the same index, the one
            // enumerated later overwrites the earlier, and the earlier keeps its current
            // DisplayIndex.
            var indexedHeaders = new Dictionary<int, string>();
            foreach (string colStr in _columns.Keys) {
                index = _settingsAccessor.ReadDefaultSetting<int>(colStr + DISPLAY_INDEX);
                indexedHeaders[index] = colStr;
                if (index > maxIndex) {
                    maxIndex = index;
                }
            }

            // Indices are assigned from the highest down to zero, and gaps are skipped. For
            // example, A=2 and B=0 give maxIndex 2: i=2 sets A, i=1 is skipped and i=0 sets B.
            // Negative indices are never applied.
            for (int i = maxIndex; i >= 0; i--) {
                if (!indexedHeaders.ContainsKey(i)) {
                    continue;
                }
                _columns[indexedHeaders[i]].DisplayIndex = i;
            }
        }

        public void RestoreColumnsWidth() {
            foreach (KeyValuePair<string, DataGridColumn> column in _columns) {
                double width = _settingsAccessor.ReadDefaultSetting<double>(column.Key + SIZE);
                // The width is always restored as a pixel length, even if the column was star- or
                // auto-sized before.
                column.Value.Width = new DataGridLength(width, DataGridLengthUnitType.Pixel);
            }
        }

        public void RestoreColumnsVisibility() {
            foreach (KeyValuePair<string, DataGridColumn> column in _columns) {
                bool visible = _settingsAccessor.ReadDefaultSetting<bool>(column.Key + VISIBILITY);
                // False hides the column but keeps its layout space, because Hidden is used rather
                // than Collapsed.
                column.Value.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public void SaveColumnsSettings() {
            SaveColumnsWidth();
            SaveColumnsDisplayIndex();
            SaveColumnsVisibilityState();
        }

        public void SaveColumnsIndexAndVisibility() {
            SaveColumnsDisplayIndex();
            SaveColumnsVisibilityState();
        }

        public void SaveColumnsIndexAndWidth() {
            SaveColumnsDisplayIndex();
            SaveColumnsWidth();
        }

        public void SaveColumnsWidth() {
            foreach (KeyValuePair<string, DataGridColumn> column in _columns) {
                // DisplayValue stores the rendered width, which matches the pixel unit used on
                // restore.
                _settingsAccessor.WriteDefaultSetting(column.Key + SIZE, column.Value.Width.DisplayValue);
            }
        }

        public void SaveColumnsDisplayIndex() {
            foreach (KeyValuePair<string, DataGridColumn> column in _columns) {
                _settingsAccessor.WriteDefaultSetting(column.Key + DISPLAY_INDEX, column.Value.DisplayIndex);
            }
        }

        public void SaveColumnsVisibilityState() {
            foreach (KeyValuePair<string, DataGridColumn> column in _columns) {
                // Collapsed and Hidden columns are both saved as false, and both restore as
                // Hidden.
                _settingsAccessor.WriteDefaultSetting(column.Key + VISIBILITY, column.Value.Visibility == Visibility.Visible);
            }
        }
    }
}
