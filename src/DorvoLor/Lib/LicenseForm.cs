/*
 * The constructor fills the details from the static PsLicense fields. Validate sends the typed key
 * through License, rechecks an accepted key with PsLicense for this platform, keeps the resulting
 * code, shows its message and redraws the details. However the window closes, LicenseFormClosed is
 * raised with the kept code, so closing without validating reports the status cached when the form
 * was created.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DorvoLor.Logger.Logging;

namespace DorvoLor.Lib
{
    /// <summary>
    /// Licence window: shows the current licence details and checks an installation key the user
    /// enters. On closing it reports the licence status it ended with through LicenseFormClosed.
    /// </summary>
    public class LicenseForm : Form
    {
        public class LicenseFormClosedEventArgs : EventArgs
        {
            public LicenseFormClosedEventArgs(int licenseStatus)
            {
                LicenseStatus = licenseStatus;
            }

            /// <summary>
            /// The codes of License and PsLicense: 1 licensed, 12 free version, -1 no result from
            /// the server, anything else not licensed.
            /// </summary>
            public int LicenseStatus { get; private set; }
        }

        public event EventHandler<LicenseFormClosedEventArgs> LicenseFormClosed;

        private readonly SimpleLogger _logger = new SimpleLogger();
        /// <summary>
        /// Only stored, and passed to PsLicense.Check when the server accepts a key.
        /// </summary>
        private readonly int _platform;
        /// <summary>
        /// The cached status until a key is checked here, then the result of that check.
        /// </summary>
        private int _licenseStatus = PsLicense.Status;

        private TextBox textBoxDetails;
        private Label labelKey;
        private TextBox textBoxKey;
        private Button buttonValidate;
        private Button buttonClose;

        public LicenseForm(int platform)
        {
            _platform = platform;
            InitializeComponent();
            ShowLicenseDetails();
        }

        /// <summary>
        /// Reads the static fields on every call, so a call after a check shows what that check
        /// left cached.
        /// </summary>
        private void ShowLicenseDetails()
        {
            textBoxDetails.Text = "Key: " + PsLicense.Key + Environment.NewLine +
                                  "Name: " + PsLicense.LicenseName + Environment.NewLine +
                                  "Expires: " + PsLicense.Expires + Environment.NewLine +
                                  "License: " + PsLicense.TrialActive;
        }

        private void ButtonValidateClick(object sender, EventArgs e)
        {
            try
            {
                // The check runs on the UI thread, so the wait cursor shows while it blocks, and
                // finally restores it on any outcome.
                Cursor.Current = Cursors.WaitCursor;
                var license = new License();
                // The key is trimmed before the server check, and any status other than 1 becomes
                // the final result unchanged.
                int status = license.VerifyInstallKey(license.GetClientLicense(), textBoxKey.Text.Trim());
                // A key the server accepts then goes through the program's own check for this
                // platform, which also refuses a licence for another platform (15) and refreshes
                // the cached details. ShowValidationMessage's default case is where that 15 from
                // PsLicense.Check ends up, and this form is its only caller.
                if (status == 1)
                    status = new PsLicense().Check(Owner as MainForm, _platform, MainForm.PsVersion);
                // Stored before the message is shown, so the close event reports this result even
                // if the message step throws.
                _licenseStatus = status;
                license.ShowValidationMessage(status, this);
                ShowLicenseDetails();
            }
            catch (Exception ex)
            {
                // Errors are only logged, and _licenseStatus keeps whatever it held at that point.
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void LicenseFormFormClosed(object sender, FormClosedEventArgs e)
        {
            // Copied to a local so that a handler removed between the null test and the call
            // cannot cause a null reference.
            var handler = LicenseFormClosed;
            if (handler != null)
                handler(this, new LicenseFormClosedEventArgs(_licenseStatus));
        }

        private void InitializeComponent()
        {
            this.textBoxDetails = new TextBox();
            this.labelKey = new Label();
            this.textBoxKey = new TextBox();
            this.buttonValidate = new Button();
            this.buttonClose = new Button();
            this.SuspendLayout();
            this.textBoxDetails.Location = new Point(12, 12);
            this.textBoxDetails.Multiline = true;
            this.textBoxDetails.Name = "textBoxDetails";
            this.textBoxDetails.ReadOnly = true;
            this.textBoxDetails.Size = new Size(360, 70);
            this.textBoxDetails.TabIndex = 4;
            this.textBoxDetails.TabStop = false;
            this.labelKey.AutoSize = true;
            this.labelKey.Location = new Point(9, 95);
            this.labelKey.Name = "labelKey";
            this.labelKey.Size = new Size(86, 13);
            this.labelKey.TabIndex = 0;
            this.labelKey.Text = "Installation Key:";
            this.textBoxKey.Location = new Point(12, 113);
            this.textBoxKey.Name = "textBoxKey";
            this.textBoxKey.Size = new Size(360, 20);
            this.textBoxKey.TabIndex = 1;
            this.buttonValidate.Location = new Point(216, 145);
            this.buttonValidate.Name = "buttonValidate";
            this.buttonValidate.Size = new Size(75, 23);
            this.buttonValidate.TabIndex = 2;
            this.buttonValidate.Text = "Validate";
            this.buttonValidate.UseVisualStyleBackColor = true;
            this.buttonValidate.Click += new EventHandler(this.ButtonValidateClick);
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(297, 145);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(75, 23);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.AcceptButton = this.buttonValidate;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(384, 180);
            this.Controls.Add(this.textBoxDetails);
            this.Controls.Add(this.labelKey);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.buttonValidate);
            this.Controls.Add(this.buttonClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseForm";
            this.ShowInTaskbar = false;
            this.Text = "DorvoLor License";
            this.FormClosed += new FormClosedEventHandler(this.LicenseFormFormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
