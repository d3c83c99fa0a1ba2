/*
 * A Windows Forms dialog that collects a company name, an email, an industry from a fixed
 * drop-down list and a set of network checkboxes, then posts them as a text/xml body over HTTP.
 * Clicking Register sets the result to OK, calls SendRegistration and closes the form.
 * SendRegistration gets a target and body pair from PackageNetRegQueryVer2, which chooses them
 * from the application name passed to the constructor. For a name outside the three recognized
 * ones, both strings stay empty and nothing is sent. A WebException is logged through a lazily
 * created log4net logger and reported as false.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Net;
using log4net;
using System.Text;
using System.IO;
using RalnoVan;

namespace RalnoVan.View
{
    public sealed class Registration : Form
    {
        private Button cancelButton;
        private IContainer components;
        private ComboBox cbIndustry;
        private Label lblCompany;
        private Label lblEmail;
        private TextBox tbEmail;
        private Label lblIndustry;
        private Label lblPhone;
        private TextBox tbCompanyName;
        private Button regButton;
        private CheckBox cbNet01;
        private CheckBox cbNet02;
        private CheckBox cbNet03;
        private CheckBox cbNet04;
        private CheckBox cbNet98;
        private CheckBox cbNet99;
        /// <summary>
        /// Shared by every instance; it stays null until the log property first reads it.
        /// </summary>
        private static ILog _log = null;
        /// <summary>
        /// Fixed by the constructor; PackageNetRegQueryVer2 switches on it to decide whether
        /// anything is built at all.
        /// </summary>
        private string _appName;

        public Registration(string appName)
        {
            InitializeComponent();
            // This has to run after InitializeComponent, which assigns the plain "Registration"
            // title; set earlier, it would be overwritten.
            this.Text = appName + " Registration";
            _appName = appName; 
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose; the base call runs in both
        /// cases.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Registration));
            this.lblIndustry = new System.Windows.Forms.Label();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lblCompany = new System.Windows.Forms.Label();
            this.lblPhone = new System.Windows.Forms.Label();
            this.cbNet99 = new System.Windows.Forms.CheckBox();
            this.cbNet98 = new System.Windows.Forms.CheckBox();
            this.cbNet01 = new System.Windows.Forms.CheckBox();
            this.cbNet04 = new System.Windows.Forms.CheckBox();
            this.cbNet02 = new System.Windows.Forms.CheckBox();
            this.tbCompanyName = new System.Windows.Forms.TextBox();
            this.tbEmail = new System.Windows.Forms.TextBox();
            this.cbIndustry = new System.Windows.Forms.ComboBox();
            this.regButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.cbNet03 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblIndustry
            // 
            this.lblIndustry.AutoSize = true;
            this.lblIndustry.Location = new System.Drawing.Point(21, 19);
            this.lblIndustry.Name = "lblIndustry";
            this.lblIndustry.Size = new System.Drawing.Size(35, 13);
            this.lblIndustry.TabIndex = 0;
            this.lblIndustry.Text = "Company";
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(21, 54);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(32, 13);
            this.lblEmail.TabIndex = 1;
            this.lblEmail.Text = "Email";
            // 
            // lblCompany
            // 
            this.lblCompany.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.lblCompany.AutoSize = true;
            this.lblCompany.Location = new System.Drawing.Point(21, 91);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(43, 13);
            this.lblCompany.TabIndex = 2;
            this.lblCompany.Text = "Industry";
            // 
            // lblPhone
            // 
            this.lblPhone.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.lblPhone.AutoSize = true;
            this.lblPhone.Location = new System.Drawing.Point(21, 123);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new System.Drawing.Size(41, 13);
            this.lblPhone.TabIndex = 3;
            this.lblPhone.Text = "Network";
            // 
            // cbNet99
            // 
            this.cbNet99.AutoSize = true;
            this.cbNet99.Location = new System.Drawing.Point(85, 123);
            this.cbNet99.Name = "cbNet99";
            this.cbNet99.Size = new System.Drawing.Size(76, 17);
            this.cbNet99.TabIndex = 4;
            this.cbNet99.Text = "Education";
            this.cbNet99.UseVisualStyleBackColor = true;
            // 
            // cbNet98
            // 
            this.cbNet98.AutoSize = true;
            this.cbNet98.Location = new System.Drawing.Point(85, 146);
            this.cbNet98.Name = "cbNet98";
            this.cbNet98.Size = new System.Drawing.Size(80, 17);
            this.cbNet98.TabIndex = 5;
            this.cbNet98.Text = "Government";
            this.cbNet98.UseVisualStyleBackColor = true;
            // 
            // cbNet01
            // 
            this.cbNet01.AutoSize = true;
            this.cbNet01.Location = new System.Drawing.Point(85, 169);
            this.cbNet01.Name = "cbNet01";
            this.cbNet01.Size = new System.Drawing.Size(83, 17);
            this.cbNet01.TabIndex = 6;
            this.cbNet01.Text = "Healthcare";
            this.cbNet01.UseVisualStyleBackColor = true;
            // 
            // cbNet04
            // 
            this.cbNet04.AutoSize = true;
            this.cbNet04.Location = new System.Drawing.Point(85, 192);
            this.cbNet04.Name = "cbNet04";
            this.cbNet04.Size = new System.Drawing.Size(83, 17);
            this.cbNet04.TabIndex = 7;
            this.cbNet04.Text = "Manufacturing";
            this.cbNet04.UseVisualStyleBackColor = true;
            // 
            // cbNet02
            // 
            this.cbNet02.AutoSize = true;
            this.cbNet02.Location = new System.Drawing.Point(85, 215);
            this.cbNet02.Name = "cbNet02";
            this.cbNet02.Size = new System.Drawing.Size(86, 17);
            this.cbNet02.TabIndex = 8;
            this.cbNet02.Text = "Retail/Hotel";
            this.cbNet02.UseVisualStyleBackColor = true;
            // 
            // tbCompanyName
            // 
            this.tbCompanyName.Location = new System.Drawing.Point(76, 16);
            this.tbCompanyName.Name = "tbCompanyName";
            this.tbCompanyName.Size = new System.Drawing.Size(187, 20);
            this.tbCompanyName.TabIndex = 9;
            // 
            // tbEmail
            // 
            this.tbEmail.Location = new System.Drawing.Point(76, 51);
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new System.Drawing.Size(187, 20);
            this.tbEmail.TabIndex = 10;
            // 
            // cbIndustry
            // 
            this.cbIndustry.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.cbIndustry.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cbIndustry.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbIndustry.FormattingEnabled = true;
            this.cbIndustry.Items.AddRange(new object[] {
            "Accounting",
            "Advertising",
            "Airlines/Aviation",
            "Alternative Dispute Resolution",
            "Alternative Medicine",
            "Animation",
            "Apparel & Fashion",
            "Architecture & Planning",
            "Arts & Crafts",
            "Automotive",
            "Aviation & Aerospace",
            "Banking",
            "Biotechnology",
            "Broadcast Media",
            "Building Materials",
            "Business Supplies and Equipment",
            "Capital Markets",
            "Chemicals",
            "Civic & Social Organization",
            "Civil Engineering",
            "Commercial Real Estate",
            "Computer & Network Security",
            "Computer Games",
            "Computer Hardware",
            "Computer Networking",
            "Computer Software",
            "Construction",
            "Consumer Electronics",
            "Consumer Goods",
            "Consumer Services",
            "Cosmetics",
            "Dairy",
            "Defense & Space",
            "Design",
            "Education Management",
            "E-Learning",
            "Electrical Electronic Manufacturing",
            "Entertainment",
            "Environmental Services",
            "Events Services",
            "Executive Office",
            "Facilities Services",
            "Farming",
            "Financial Services",
            "Fine Art",
            "Fishery",
            "Food & Beverages",
            "Food Production",
            "Fund-Raising",
            "Furniture",
            "Gambling & Casinos",
            "Glass, Ceramics & Concrete",
            "Government Administration",
            "Government Relations",
            "Graphic Design",
            "Health, Wellness and Fitness",
            "Higher Education",
            "Hospital & Health Care",
            "Hospitality",
            "Human Resources",
            "Import and Export",
            "Individual & Family Services",
            "Industrial Automation",
            "Information Services",
            "Information Technology and Services",
            "Insurance",
            "International Affairs",
            "International Trade and Development",
            "Internet",
            "Investment Banking",
            "Investment Management",
            "Judiciary",
            "Law Enforcement",
            "Law Practice",
            "Legal Services",
            "Legislative Office",
            "Leisure, Travel & Tourism",
            "Libraries",
            "Logistics and Supply Chain",
            "Luxury Goods & Jewelry",
            "Machinery",
            "Management Consulting",
            "Maritime",
            "Market Research",
            "Marketing and Advertising",
            "Mechanical or Industrial Engineering",
            "Media Production",
            "Medical Device",
            "Medical Practice",
            "Mental Health Care",
            "Military",
            "Mining & Metals",
            "Motion Pictures and Film",
            "Museums and Institutions",
            "Music",
            "Nanotechnology",
            "Newspapers",
            "Non-Profit Organization Management",
            "Oil & Energy",
            "Online Media",
            "Outsourcing/Offshoring",
            "Package/Freight Delivery",
            "Packaging and Containers",
            "Paper & Forest Products",
            "Performing Arts",
            "Pharmaceuticals",
            "Philanthropy",
            "Photography",
            "Plastics",
            "Political Organization",
            "Primary/Secondary Education",
            "Printing",
            "Professional Training & Coaching",
            "Program Development",
            "Public Policy",
            "Public Relations and Communications",
            "Public Safety",
            "Publishing",
            "Railroad Manufacture",
            "Ranching",
            "Real Estate",
            "Recreational Facilities and Services",
            "Religious Institutions",
            "Renewables & Environment",
            "Research",
            "Restaurants",
            "Retail",
            "Security and Investigations",
            "Semiconductors",
            "Shipbuilding",
            "Sporting Goods",
            "Sports",
            "Staffing and Recruiting",
            "Supermarkets",
            "Telecommunications",
            "Textiles",
            "Think Tanks",
            "Tobacco",
            "Translation and Localization",
            "Transportation/Trucking/Railroad",
            "Utilities",
            "Venture Capital & Private Equity",
            "Veterinary",
            "Warehousing",
            "Wholesale",
            "Wine and Spirits",
            "Wireless",
            "Writing and Editing"});
            this.cbIndustry.Location = new System.Drawing.Point(76, 91);
            this.cbIndustry.MaxDropDownItems = 15;
            this.cbIndustry.Name = "cbIndustry";
            this.cbIndustry.Size = new System.Drawing.Size(187, 21);
            this.cbIndustry.TabIndex = 11;
            // 
            // regButton
            // 
            this.regButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.regButton.DialogResult = DialogResult.OK;
            this.regButton.Location = new System.Drawing.Point(123, 265);
            this.regButton.Name = "regButton";
            this.regButton.Size = new System.Drawing.Size(75, 23);
            this.regButton.TabIndex = 12;
            this.regButton.Text = "Register";
            this.regButton.UseVisualStyleBackColor = true;
            this.regButton.Click += new EventHandler(this.regButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(204, 265);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 13;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // cbNet03
            // 
            this.cbNet03.AutoSize = true;
            this.cbNet03.Location = new System.Drawing.Point(85, 238);
            this.cbNet03.Name = "cbNet03";
            this.cbNet03.Size = new System.Drawing.Size(86, 17);
            this.cbNet03.TabIndex = 14;
            this.cbNet03.Text = "Transportation";
            this.cbNet03.UseVisualStyleBackColor = true;
            // 
            // Registration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 297);
            this.Controls.Add(this.cbNet03);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.regButton);
            this.Controls.Add(this.cbIndustry);
            this.Controls.Add(this.tbEmail);
            this.Controls.Add(this.tbCompanyName);
            this.Controls.Add(this.cbNet02);
            this.Controls.Add(this.cbNet04);
            this.Controls.Add(this.cbNet01);
            this.Controls.Add(this.cbNet98);
            this.Controls.Add(this.cbNet99);
            this.Controls.Add(this.lblPhone);
            this.Controls.Add(this.lblCompany);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.lblIndustry);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Registration";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Registration";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private string appName
        {
            get { return _appName; }
            set { _appName = value;}
        }

        /// <summary>
        /// On first access this configures log4net from the application's XML configuration and
        /// fetches the logger named "Registration"; later accesses return the cached instance.
        /// </summary>
        private static ILog log
        {
            get
            {
                if (_log == null)
                {
                    log4net.Config.XmlConfigurator.Configure();
                    _log = LogManager.GetLogger("Registration");
                }
                return _log;
            }
        }

        /// <summary>
        /// Returns true only when both strings are non-empty and the request and response finish
        /// without a WebException; other exception types are not caught and reach the caller.
        /// </summary>
        public bool SendRegistration()
        {
            string[] sendMe = this.PackageNetRegQueryVer2();

            // Index 0 is the target and index 1 is the body, matching the order
            // PackageNetRegQueryVer2 returns.
            if (sendMe[0] != string.Empty && sendMe[1] != string.Empty)
            {
                WebRequest wrSend = WebRequest.Create(sendMe[0]);
                // Three seconds for the stream and response calls; a timeout arrives as a
                // WebException, so it yields false.
                wrSend.Timeout = 3000;
                wrSend.Method = "POST";
                wrSend.ContentType = "text/xml";
                // ContentLength counts bytes, not characters; a company name with one two-byte
                // UTF-8 character adds two to the length.
                byte[] toSend = Encoding.UTF8.GetBytes(sendMe[1]);
                wrSend.ContentLength = toSend.Length;

                try
                {
                    Stream streamOut = wrSend.GetRequestStream();
                    streamOut.Write(toSend, 0, toSend.Length);
                    streamOut.Close();

                    // Success depends only on the exchange completing; the response text does not
                    // change the return value.
                    WebResponse webResponse = wrSend.GetResponse();
                    Stream getR = webResponse.GetResponseStream();
                    StreamReader srIn = new StreamReader(getR);
                    string response = srIn.ReadToEnd();
                    srIn.Close();
                    getR.Close();
                    webResponse.Close();
                }
                catch (WebException wex)
                {
                    log.Warn(wex.ToString());
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// The button's DialogResult is already Cancel; setting it again here keeps the result the
        /// same when the form is closed this way.
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// All three recognized names produce the same body and target. The checked networks are
        /// appended in a fixed order: Education, Government, Healthcare, Manufacturing,
        /// Retail/Hotel, Transportation. With none checked, only the closing tags follow the
        /// industry text.
        /// </summary>
        private string[] PackageNetRegQueryVer2()
        {
            string sSend = string.Empty;
            string target = string.Empty;

            // An unmatched name falls through with no default, leaving both strings empty.
            switch (this.appName)
            {
                case "Chanalyzer Pro":
                    sSend = "<?xml version=\"1.0\" ?>";
                    sSend += "<MyDocument><cName>" + this.tbCompanyName.Text;
                    sSend += "</cName><cEmail>" + this.tbEmail.Text;
                    sSend += "</cEmail><cSel>" + this.cbIndustry.Text;
                    if (this.cbNet99.Checked)
                        sSend += "</Network>Education";
                    if (this.cbNet98.Checked)
                        sSend += "</Network>Government";
                    if (this.cbNet01.Checked)
                        sSend += "</Network>Healthcare";
                    if (this.cbNet04.Checked)
                        sSend += "</Network>Manufacturing";
                    if (this.cbNet02.Checked)
                        sSend += "</Network>Retail/Hotel";
                    if (this.cbNet03.Checked)
                        sSend += "</Network>Transportation";
                    sSend += "</Network></MyDocument>";
                    target = "http://registration.example/netreg.php";
                 break;

                case "PulseView":
                    sSend = "<?xml version=\"1.0\" ?>";
                    sSend += "<MyDocument><cName>" + this.tbCompanyName.Text;
                    sSend += "</cName><cEmail>" + this.tbEmail.Text;
                    sSend += "</cEmail><cSel>" + this.cbIndustry.Text;
                    if (this.cbNet99.Checked)
                        sSend += "</Network>Education";
                    if (this.cbNet98.Checked)
                        sSend += "</Network>Government";
                    if (this.cbNet01.Checked)
                        sSend += "</Network>Healthcare";
                    if (this.cbNet04.Checked)
                        sSend += "</Network>Manufacturing";
                    if (this.cbNet02.Checked)
                        sSend += "</Network>Retail/Hotel";
                    if (this.cbNet03.Checked)
                        sSend += "</Network>Transportation";
                    sSend += "</Network></MyDocument>";
                    target = "http://registration.example/netreg.php";
                    break;

                case "Chanalyzer LE":
                    sSend = "<?xml version=\"1.0\" ?>";
                    sSend += "<MyDocument><cName>" + this.tbCompanyName.Text;
                    sSend += "</cName><cEmail>" + this.tbEmail.Text;
                    sSend += "</cEmail><cSel>" + this.cbIndustry.Text;
                    if (this.cbNet99.Checked)
                        sSend += "</Network>Education";
                    if (this.cbNet98.Checked)
                        sSend += "</Network>Government";
                    if (this.cbNet01.Checked)
                        sSend += "</Network>Healthcare";
                    if (this.cbNet04.Checked)
                        sSend += "</Network>Manufacturing";
                    if (this.cbNet02.Checked)
                        sSend += "</Network>Retail/Hotel";
                    if (this.cbNet03.Checked)
                        sSend += "</Network>Transportation";
                    sSend += "</Network></MyDocument>";
                    target = "http://registration.example/netreg.php";
                    break;
         
            }



            // Two elements, target first, body second.
            string[] toSend = { target, sSend };
            return toSend; 
        }

        /// <summary>
        /// The result is set to OK before sending, so the caller sees OK even if SendRegistration
        /// returns false. The send runs on the UI thread and can block for up to the request
        /// timeout.
        /// </summary>
        private void regButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            bool ok = SendRegistration();
            this.Close();
        }
    }
}
