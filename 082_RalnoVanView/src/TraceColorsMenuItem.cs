/*
 * Drop-down panel that lets the user pick a trace colour, either from five recent-colour buttons
 * or from a colour dialog, and toggle a trace overlay. Every pick goes through SetTraceColor.
 * SetTraceColor raises TraceColorSelectedEvent, then moves the colour to the front of a five-entry
 * most-recently-used list, repaints the buttons from that list and writes it to a binary file. The
 * trace type chooses both that file and the Settings flag used to seed the overlay box. At
 * construction the list is read back from the file, falling back to the buttons' designer colours
 * when there is nothing to read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using RalnoVan.Diagnostics;
using RalnoVan.Settings;
using RalnoVan.Wifi;

namespace RalnoVan.View
{
    public class TraceColorsMenuItem : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ColorDialog itsColorDialog;
        private System.Windows.Forms.Button itsMoreColorsButton;
        private System.Windows.Forms.Button button0;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.CheckBox itsOverlayCheckBox;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel itsColorContainer;

        /// <summary>
        /// Most recent colour first. Both branches of SortMyColors leave the count unchanged, and
        /// the 5 is only an initial capacity.
        /// </summary>
        private List<Color> itsColors = new List<Color>(5);
        /// <summary>
        /// Stays empty for trace types without a case in CreateColorDataFileName. SaveObj then
        /// writes nothing, and RestoreObj finds no file.
        /// </summary>
        private string itsFile = String.Empty;
        readonly TraceType itsTraceType;
        
        /// <summary>
        /// Represents a method which handles a new trace color being chosen.
        /// </summary>
        public RegisteredEventHandler<TraceColorSelectedEventArgs> TraceColorSelectedEvent =
            new RegisteredEventHandler<TraceColorSelectedEventArgs>();

        /// <summary>
        /// Represents a method which handles the overlay being selected or unselected.
        /// </summary>
        public RegisteredEventHandler<TraceOverlayCheckedEventArgs> TraceOverlayCheckedEvent =
            new RegisteredEventHandler<TraceOverlayCheckedEventArgs>();

        /// <summary>
        /// Constructs a <see cref="TraceColorsMenuItem"/>.
        /// </summary>
        public TraceColorsMenuItem(TraceType type)
        {
            // Set before the calls below because CreateColorDataFileName and SetOverlayCheckBox
            // switch on it. InitializeColors must follow InitializeComponent, since its fallback
            // palette reads the buttons' BackColor.
            itsTraceType = type;
            InitializeComponent();
            InitializeColors();
            // Setting Checked to true here fires CheckedChanged, so TraceOverlayCheckedEvent can
            // be raised before the constructor returns.
            SetOverlayCheckBox();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button0 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.itsColorDialog = new System.Windows.Forms.ColorDialog();
            this.itsMoreColorsButton = new System.Windows.Forms.Button();
            this.itsOverlayCheckBox = new System.Windows.Forms.CheckBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.itsColorContainer = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // button0
            // 
            this.button0.BackColor = Color.FromArgb(229, 195, 45);
            this.button0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button0.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button0.Location = new System.Drawing.Point(3, 3);
            this.button0.Name = "button0";
            this.button0.Size = new System.Drawing.Size(22, 22);
            this.button0.TabIndex = 0;
            this.button0.UseVisualStyleBackColor = false;
            this.button0.Click += new System.EventHandler(this.button_Click);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.Red;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(28, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(22, 22);
            this.button1.TabIndex = 1;
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Location = new System.Drawing.Point(53, 3);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(22, 22);
            this.button2.TabIndex = 2;
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.BackColor = System.Drawing.Color.SkyBlue;
            this.button3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button3.Location = new System.Drawing.Point(78, 3);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(22, 22);
            this.button3.TabIndex = 3;
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            this.button4.BackColor = System.Drawing.Color.SlateBlue;
            this.button4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button4.Location = new System.Drawing.Point(103, 3);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(22, 22);
            this.button4.TabIndex = 4;
            this.button4.UseVisualStyleBackColor = false;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // itsMoreColorsButton
            // 
            this.itsMoreColorsButton.BackColor = System.Drawing.Color.Silver;
            this.itsMoreColorsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.itsMoreColorsButton.Location = new System.Drawing.Point(3, 31);
            this.itsMoreColorsButton.Name = "itsMoreColorsButton";
            this.itsMoreColorsButton.Size = new System.Drawing.Size(122, 25);
            this.itsMoreColorsButton.TabIndex = 5;
            this.itsMoreColorsButton.Text = "More Colors...";
            this.itsMoreColorsButton.UseVisualStyleBackColor = false;
            this.itsMoreColorsButton.Click += new System.EventHandler(this.itsMoreColorsButton_Click);
            // 
            // itsOverlayCheckBox
            // 
            this.itsOverlayCheckBox.AutoSize = true;
            this.itsOverlayCheckBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.itsOverlayCheckBox.Location = new System.Drawing.Point(0, 67);
            this.itsOverlayCheckBox.Name = "itsOverlayCheckBox";
            this.itsOverlayCheckBox.Padding = new System.Windows.Forms.Padding(3, 5, 0, 0);
            this.itsOverlayCheckBox.Size = new System.Drawing.Size(128, 22);
            this.itsOverlayCheckBox.TabIndex = 6;
            this.itsOverlayCheckBox.Text = "Overlay";
            this.itsOverlayCheckBox.UseVisualStyleBackColor = true;
            this.itsOverlayCheckBox.CheckedChanged += new System.EventHandler(this.itsOverlayCheckBox_CheckedChanged);
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.Black;
            this.splitter1.Cursor = System.Windows.Forms.Cursors.Default;
            this.splitter1.Dock = DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 66);
            this.splitter1.Name = "splitter1";
            this.splitter1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitter1.Size = new System.Drawing.Size(128, 1);
            this.splitter1.TabIndex = 7;
            this.splitter1.TabStop = false;
            // 
            // itsColorContainer
            // 
            this.itsColorContainer.Dock = System.Windows.Forms.DockStyle.Top;
            this.itsColorContainer.ForeColor = System.Drawing.Color.Transparent;
            this.itsColorContainer.Location = new System.Drawing.Point(0, 0);
            this.itsColorContainer.Name = "itsColorContainer";
            this.itsColorContainer.Size = new System.Drawing.Size(128, 67);
            this.itsColorContainer.TabIndex = 8;
            // 
            // TraceColorsMenuItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.itsOverlayCheckBox);
            this.Controls.Add(this.itsMoreColorsButton);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button0);
            this.Controls.Add(this.itsColorContainer);
            this.Name = "TraceColorsMenuItem";
            this.Size = new System.Drawing.Size(128, 89);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Each of the five button handlers passes its button's current BackColor.
        /// UpdateColorButtons keeps those colours in step with itsColors, so button n picks
        /// itsColors[n], not a fixed designer colour.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            SetTraceColor(button0.BackColor);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            SetTraceColor(button1.BackColor);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            SetTraceColor(button2.BackColor);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            SetTraceColor(button3.BackColor);
        }

        private void button4_Click(object sender, EventArgs e)
        {
            SetTraceColor(button4.BackColor);
        }

        private void itsMoreColorsButton_Click(object sender, EventArgs e)
        {
            DialogResult result = itsColorDialog.ShowDialog();
            // Cancelling the dialog leaves the palette and the file unchanged.
            if (result == DialogResult.OK)
            {
                SetTraceColor(itsColorDialog.Color);
            }
        }

        #endregion

        #region Auxiliary

        /// <summary>
        /// Subscribers are notified before the palette is reordered and saved. The event has
        /// therefore already been raised if writing the file throws.
        /// </summary>
        private void SetTraceColor(Color pickedColor)
        {
            TraceColorSelectedEvent.Raise(this, new TraceColorSelectedEventArgs(pickedColor));
            SortMyColors(pickedColor);
        }

        /// <summary>
        /// Example with [A,B,C,D,E]: picking D gives [D,A,B,C,E], and picking a new X drops E and
        /// gives [X,A,B,C,D]. Matching uses Color equality, so a named colour and an unnamed colour
        /// with the same ARGB value count as different entries.
        /// </summary>
        private void SortMyColors(Color newColor)
        {
            if (itsColors.Contains(newColor))
            {
                itsColors.Remove(newColor);
                itsColors.Insert(0, newColor);
            }
            else
            {
                itsColors.RemoveAt(itsColors.Count - 1);
                itsColors.Insert(0, newColor);
            }
            
            // The whole list is rewritten on every pick, including a re-pick of the colour already
            // at the front.
            UpdateColorButtons();
            SaveObj<List<Color>>(itsColors, ColorDataFile);
        }

        /// <summary>
        /// Trace types without a case leave the box at its designer default, unchecked.
        /// </summary>
        private void SetOverlayCheckBox()
        {
            switch (itsTraceType)
            {
                default:
                    return;
                    
                case TraceType.Current:
                    itsOverlayCheckBox.Checked = RalnoVan.Settings.Settings.ShowCurrentTraceOverlay;
                    break;
                    
                case TraceType.Average:
                    itsOverlayCheckBox.Checked = RalnoVan.Settings.Settings.ShowAverageTraceOverlay;
                    break;
                    
                case TraceType.Max:
                    itsOverlayCheckBox.Checked = RalnoVan.Settings.Settings.ShowMaxTraceOverlay;
                    break;
            }
        }

        private void InitializeColors()
        {
            // Must run before RestoreObj, which reads the path set here.
            CreateColorDataFileName();
            List<Color> temp = RestoreObj<List<Color>>(ColorDataFile);
            // Null means there was no file or no path. A restored list replaces the defaults and
            // repaints the buttons.
            if (temp != null)
            {
                itsColors = temp;
                UpdateColorButtons();
            }
            else
            {
                // The buttons already show these designer colours, so no repaint is needed.
                itsColors.AddRange(new List<Color> { button0.BackColor, button1.BackColor, button2.BackColor, button3.BackColor, button4.BackColor });
            }
        }

        private void CreateColorDataFileName()
        {
            switch (itsTraceType)
            {
                default:
                    return;
                    
                case TraceType.Current:
                    // GetDirectoryName yields the parent of the per-user local application-data
                    // folder, so the file sits one level above that folder. Each trace type has
                    // its own file name.
                    itsFile = Path.GetDirectoryName(Application.LocalUserAppDataPath) 
                                + Path.DirectorySeparatorChar + "currentColorData.bin";
                    break;
                    
                case TraceType.Average:
                    itsFile = Path.GetDirectoryName(Application.LocalUserAppDataPath) 
                                +Path.DirectorySeparatorChar + "averageColorData.bin";
                    break;
                    
                case TraceType.Max:
                    itsFile = Path.GetDirectoryName(Application.LocalUserAppDataPath) 
                                + Path.DirectorySeparatorChar + "maxColorData.bin";
                    break;
            }
        }

        /// <summary>Restores a serialized object.</summary>
        /// <param name="dataFile">The path to the data file where the object has
        /// previously been serialized and stored.</param>
        public static T RestoreObj<T>(string dataFile)
        {
            // For List<Color> this is null, which InitializeColors treats as "use the default
            // palette".
            T returnedObj = default(T);

            if (!File.Exists(dataFile))
                return returnedObj; // Returns null.

            using (FileStream fStream = File.OpenRead(dataFile))
            {
                BinaryFormatter binFormatter = new BinaryFormatter();
                // Deserialization is limited to the types ExpectedTypesBinder lists. Any other
                // type throws SerializationException, which is not caught here.
                binFormatter.Binder = new ExpectedTypesBinder(typeof(T));
                returnedObj = (T)binFormatter.Deserialize(fStream);
            }

            return returnedObj;
        }

        ///<summary>Serializes an object to a data file.</summary>
        ///<param name="obj">Object to serialize.</param>
        ///<param name="dataFile">The path to the data file where the object will be serialized and stored.</param>
        public static void SaveObj<T>(T obj, string dataFile)
        {
            if (dataFile.Equals(string.Empty)) return;

            // File.Create truncates an existing file, so each save replaces the previous list.
            using (FileStream fStream = File.Create(dataFile))
            {
                BinaryFormatter binFormatter = new BinaryFormatter();
                binFormatter.Serialize(fStream, obj);
            }
        }

        private void itsOverlayCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            TraceOverlayCheckedEvent.Raise(this, new TraceOverlayCheckedEventArgs(itsOverlayCheckBox.CheckState));
        }

        private void UpdateColorButtons()
        {
            button0.BackColor = itsColors[0];
            button1.BackColor = itsColors[1];
            button2.BackColor = itsColors[2];
            button3.BackColor = itsColors[3];
            button4.BackColor = itsColors[4];
        }

        /// <summary>
        /// ColorDataFile
        /// </summary>
        private string ColorDataFile
        {
            get { return itsFile; }
        }

        /// <summary>
        /// Only lets the deserializer create the expected type, its
        /// generic arguments and arrays of those.
        /// </summary>
        private sealed class ExpectedTypesBinder : SerializationBinder
        {
            /// <summary>
            /// For List&lt;Color&gt; this holds List&lt;Color&gt;, Color and Color[]. A non-generic
            /// array type adds only its element type.
            /// </summary>
            private readonly List<Type> itsAllowedTypes = new List<Type>();

            public ExpectedTypesBinder(Type expectedType)
            {
                itsAllowedTypes.Add(expectedType);
                if (expectedType.IsArray)
                {
                    itsAllowedTypes.Add(expectedType.GetElementType());
                }
                if (expectedType.IsGenericType)
                {
                    foreach (Type argument in expectedType.GetGenericArguments())
                    {
                        itsAllowedTypes.Add(argument);
                        itsAllowedTypes.Add(argument.MakeArrayType());
                    }
                }
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Resolves the assembly-qualified name. A type that cannot be loaded gives null
                // and is rejected like any unlisted type.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type != null && itsAllowedTypes.Contains(type))
                {
                    return type;
                }
                throw new SerializationException("Unexpected type in data file: " + typeName);
            }
        }

        #endregion
    }
}
