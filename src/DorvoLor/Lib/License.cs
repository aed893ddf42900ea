/*
 * Decides whether the application may run by wrapping a client license library. License builds a
 * ClientLicense from four settings values and a surety file in the user's Documents folder. It
 * validates the stored install key, or a trial key requested from a demo service when the client
 * is unlicensed, and turns the outcome into an integer status that can also raise free-mode
 * dialogs. PsLicense.Check drives that flow and caches the outcome and license details in static
 * fields that the rest of the program reads through static properties. Status codes below 10 are
 * EnumValidationStatus values; 10, 11 and 12 are added for an empty key, a keyset mismatch and an
 * expired trial, and PsLicense adds 15 for a platform mismatch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DorvoLor.Lib.Properties;
using DorvoLor.Logger.Logging;
using ZenvoRix.InstallKey.ClientSide;
using ZenvoRix.InstallKey.Common;
using DorvoLor.Lib.PSDemoService;
using Convert = System.Convert;

namespace DorvoLor.Lib
{
    /// <summary>
    /// Instances keep no license data of their own beyond Status and FirstTimeRun, which
    /// CheckLicenseStatus sets for the caller to read afterwards.
    /// </summary>
    public class License
    {
        readonly SimpleLogger _logger = new SimpleLogger();
        /// <summary>
        /// Guards the read-modify-write of the surety file in the status-12 branch of
        /// CheckLicenseStatus. It is an instance field, so it only serializes calls made on the
        /// same License object.
        /// </summary>
        readonly object _licenseLock = new object();

        /// <summary>
        /// The four settings properties turn a null setting into an empty string, so
        /// GetClientLicense can compare each one with string.Empty without a null check.
        /// </summary>
        static string Password
        {
            get { return Settings.Default.Password ?? string.Empty; }
        }

        static string KeysetName
        {
            get { return Settings.Default.KeysetName ?? string.Empty; }
        }

        static string ValidationCode
        {
            get { return Settings.Default.ValidationCode ?? string.Empty; }
        }

        static string FactorCode
        {
            get { return Settings.Default.FactorCode ?? string.Empty; }
        }

        /// <summary>
        /// Returns a ClientLicense only when all four settings are non-empty, and null otherwise,
        /// so callers must handle null. A thread abort is logged and also gives null, while any
        /// other failure, such as being unable to create the folder, is logged and rethrown.
        /// </summary>
        internal ClientLicense GetClientLicense()
        {
            try
            {
                // The surety file lives in a DorvoLor folder under the user's Documents. The
                // folder is created when it is missing so the storage can write there.
                string companyFolder = string.Format(@"{0}\DorvoLor", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                if (!Directory.Exists(companyFolder))
                    Directory.CreateDirectory(companyFolder);
                // The storage object is built before the settings test, so the folder is ensured
                // even on the path that returns null.
                ISuretyStorage suretyStorage = new SuretyStorageFile(companyFolder + "\\Surety.xml");

                if (!Password.Equals(string.Empty) && !KeysetName.Equals(string.Empty) && !ValidationCode.Equals(string.Empty) && !FactorCode.Equals(string.Empty))
                {
                    // ValidatorUrl tells the library which server to validate against, and
                    // SuretyStorage tells it where to keep its local state.
                    return new ClientLicense(Password, KeysetName, ValidationCode, FactorCode) { ValidatorUrl = Settings.Default.LicenseUrl, SuretyStorage = suretyStorage };
                }
                return null;
            }
            catch (ThreadAbortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
                return null;
            }
            catch (Exception)
            {
                _logger.AddLog(LogEntryType.Error, "License check error - GetClientLicense");
                throw;
            }
        }

        /// <summary>
        /// Picks a key, writes platform and version details into the client's property bag, and
        /// validates the key. On status 1 it updates surety flags and records whether this is the
        /// first run; on status 12 it may show a free-mode dialog. Returns Status, or 0 when a
        /// thread abort, WebException or other exception escapes. The dialogs are marshalled with
        /// Control.Invoke, so mainForm needs a window handle.
        /// </summary>
        internal int CheckLicenseStatus(ClientLicense cl, Form mainForm, int platform)
        {
            try
            {
                string landingPage;
                // A licensed client reuses its stored install key. Otherwise a trial key is
                // requested, and that request returns an empty string on failure, which skips
                // validation below and leaves Status at 0.
                string key = cl.IsLicensed ? cl.InstallKey : RequestTrialLicenseKey(platform);

                // Status is reset first so that a value left from an earlier call on this instance
                // cannot survive a check that skips validation.
                Status = 0;
                if (key != string.Empty)
                {
                    // The int is cast to MainForm.Platform only to get its name. A value with no
                    // matching member gives its numeric text instead.
                    var pt = (MainForm.Platform) platform;
                    // These bag values are set before VerifyInstallKey calls
                    // ValidateAgainstServer, so they are in place for that call.
                    SetPropertyBagValue(cl, "CurrentPlatform", pt.ToString());
                    SetPropertyBagValue(cl, "Version", MainForm.PsVersion);

                    FileVersionInfo fileInfo = Process.GetCurrentProcess().MainModule.FileVersionInfo;
                    string psqkFrmwk = Process.GetCurrentProcess().MainModule.FileVersionInfo.ProductName;
                    // When the executable has no product name, the fixed prefix "JIG" is used, so
                    // PlatformVersion becomes "JIG-" followed by the product version.
                    if (string.IsNullOrEmpty(psqkFrmwk))
                        psqkFrmwk = "JIG";
                    SetPropertyBagValue(cl, "PlatformVersion", psqkFrmwk + "-" + fileInfo.ProductVersion);

                    Status = VerifyInstallKey(cl, key);
                }
                // Uses the same Documents path as GetClientLicense, because both status branches
                // read and write the Surety.xml kept there.
                string companyFolder = string.Format(@"{0}\DorvoLor", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                switch (Status)
                {
                    // Status 1 is a valid license. FreeVersionCheck is tested on the client's bag
                    // but removed from a copy of the surety file read fresh from disk. The file is
                    // then rewritten, so later runs no longer see the install as free mode.
                    case 1:
                        //Remove free version check if present
                        try
                        {
                            if (cl.PropertyBag.ContainsKey("FreeVersionCheck"))
                            {
                                var suretyStorage = new SuretyStorageFile(companyFolder + "\\Surety.xml");
                                Surety surety = Surety.DeserializeSurety(suretyStorage.RestoreSurety(), Password);
                                surety.PropertyBag.Remove("FreeVersionCheck");
                                string nextsurety = Surety.SerializeSurety(surety, Password);
                                suretyStorage.PersistSurety(nextsurety);
                                _logger.AddLog(LogEntryType.Info, "License upgraded from free version");
                            }
                            // FirstTimeRun becomes true only on the run that first writes the
                            // FirstTimeRun timestamp into the surety file. A bag that already
                            // holds it means an earlier run reached this point.
                            if (cl.PropertyBag.ContainsKey("FirstTimeRun"))
                            {
                                FirstTimeRun = false;
                            }
                            else
                            {
                                var suretyStorage = new SuretyStorageFile(companyFolder + "\\Surety.xml");
                                Surety surety = Surety.DeserializeSurety(suretyStorage.RestoreSurety(), Password);
                                var now = cl.TimeProvider.GetUtcNow();
                                surety.PropertyBag.Add("FirstTimeRun", now);
                                string nextsurety = Surety.SerializeSurety(surety, Password);
                                suretyStorage.PersistSurety(nextsurety);
                                FirstTimeRun = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures in this surety bookkeeping are only logged, so a valid
                            // license still returns 1.
                            _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
                        }
                        // Returns directly rather than through the final return, but Status
                        // already holds 1 at this point.
                        return 1;
                    // Status 12 is an expired trial, which the application runs as free mode. On
                    // the first such run a FreeVersionCheck timestamp is stored and an activation
                    // dialog is shown. After that, a reminder dialog appears at most once every 10
                    // days, and the timestamp moves forward each time it does.
                    case 12:
                        lock (_licenseLock) // Synchroise free version reminder
                        {
                            // Nothing in free mode happens unless the surety file already exists.
                            if (File.Exists(companyFolder + "\\Surety.xml"))
                            {
                                var suretyStorage = new SuretyStorageFile(companyFolder + "\\Surety.xml");
                                Surety surety = Surety.DeserializeSurety(suretyStorage.RestoreSurety(), Password);
                                var now = cl.TimeProvider.GetUtcNow();
                                landingPage = "http://www.dorvolor.example/register-dorvolor/?license=" + key;
                                if (cl.PropertyBag.ContainsKey("FreeVersionCheck"))
                                {
                                    var last = (DateTime)surety.PropertyBag["FreeVersionCheck"];
                                    // Example: if the last check was on day 1, the cutoff is day
                                    // 11. A run on day 5 only logs, while a run on day 11 or later
                                    // stores the new date and shows the reminder.
                                    if (last.AddDays(10).CompareTo(now) > 0)
                                    {
                                        _logger.AddLog(LogEntryType.Debug, string.Format("Free version date check. Now: {0}  Last: {1}", now, last));
                                    }
                                    else
                                    {
                                        // The new date is saved before the dialog opens, so a user
                                        // who dismisses it is not asked again for another 10 days.
                                        surety.PropertyBag["FreeVersionCheck"] = now;
                                        string nextsurety = Surety.SerializeSurety(surety, Password);
                                        suretyStorage.PersistSurety(nextsurety);
                                        _logger.AddLog(LogEntryType.Debug, string.Format("Free version reminder. Now: {0}  Last: {1}", now, last));
                                        // Invoke runs the dialog on the form's UI thread and waits
                                        // for it to close, so the lock is held while the dialog is
                                        // open.
                                        mainForm.Invoke((MethodInvoker)(() =>
                                        {
                                            if (MessageBox.Show("Thank you for using DorvoLor in 'free mode'. We hope you have benefited from the listening to basic tape sounds. " + Environment.NewLine +
                                                 Environment.NewLine + "Please register your software to continue using free mode and ensure your software is upto date.  We also " +
                                                 "have a special introductory offer for you. Register now?",
                                                             "Register DorvoLor Now?", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                                            {
                                                try
                                                {
                                                    Process.Start(landingPage);
                                                }
                                                catch (Exception)
                                                {
                                                    // When no browser can be started, the key is placed
                                                    // on the clipboard and a second box tells the user
                                                    // how to register by hand.
                                                    Clipboard.SetText(key);
                                                    MessageBox.Show("Please visit www.dorvolor.example/register-dorvolornow in your web browser to register DorvoLor and continue using it in free mode." + Environment.NewLine + Environment.NewLine + "Your free license key is: " + Environment.NewLine + key + Environment.NewLine + "This has been copied to your clipboard (or click the Misc Menu -> License.", "Unable to open web browser to Register", MessageBoxButtons.OK);
                                                }
                                            }
                                        }));
                                    }
                                }
                                else
                                {
                                    // On the first expired-trial run, the activation time is
                                    // recorded as the start point that the 10-day reminder
                                    // interval counts from.
                                    surety.PropertyBag.Add("FreeVersionCheck", now);
                                    string nextsurety = Surety.SerializeSurety(surety, Password);
                                    suretyStorage.PersistSurety(nextsurety);
                                    _logger.AddLog(LogEntryType.Info, string.Format("Free version activated: {0}", now));
                                    mainForm.Invoke((MethodInvoker)(() =>
                                    {
                                        if (MessageBox.Show("DorvoLor will from now on operate in 'free mode'. Free mode allows you to continue listening to the tape using basic trade sounds." + Environment.NewLine +
                                         Environment.NewLine + "Please register your software now to continue using free mode and ensure your software is upto date.  We also " +
                                         "have a special introductory offer for you. Register now?",
                                                     "Use DorvoLor for Free?", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                                        {
                                            try
                                            {
                                                Process.Start(landingPage);
                                            }
                                            catch (Exception)
                                            {
                                                Clipboard.SetText(key);
                                                MessageBox.Show("Please visit www.dorvolor.example/register-dorvolornow in your web browser to register DorvoLor and continue using it in free mode." + Environment.NewLine + Environment.NewLine + "Your free license key is: " + Environment.NewLine + key + Environment.NewLine + "This has been copied to your clipboard (or click the Misc Menu -> License.", "Unable to open web browser to Register", MessageBoxButtons.OK);
                                            }
                                        }
                                    }));
                                }
                            }
                        }
                        // Any status other than 1 and 12 skips both branches and is returned
                        // unchanged.
                        break;
                }

                return Status;
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
                return 0;
            }
            catch (WebException webException)
            {
                // An unreachable server gives 0, the same as any other failure, so the return
                // value alone does not tell the two apart.
                _logger.AddLog(LogEntryType.Error, "License check failed as unable to contact server");
                return 0;
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
                return 0;
            }
        }

        /// <summary>
        /// Overwrites an existing key or adds a new one, so repeated checks on the same client
        /// never hit a duplicate Add. Any failure is only logged.
        /// </summary>
        void SetPropertyBagValue(ClientLicense cl, string key, string value)
        {
            try
            {
                if (cl.PropertyBag.ContainsKey(key))
                    cl.PropertyBag[key] = value;
                else
                    cl.PropertyBag.Add(key, value);
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Both overloads open the license form on the form's thread. From another thread they post
        /// the call with BeginInvoke and return without waiting for the form.
        /// </summary>
        string ShowLicenseValidationForm(ClientLicense cl, MainForm mainForm)
        {
            try
            {
                if (mainForm.InvokeRequired)
                    mainForm.BeginInvoke((MethodInvoker)(mainForm.ShowLicenseForm));
                else
                    mainForm.ShowLicenseForm();
                // The string result is empty on every path.
                return string.Empty;
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
                return string.Empty;
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
                return "";
            }
        }

        void ShowLicenseValidationForm(ClientLicense cl, int status, MainForm mainForm)
        {
            try
            {
                if (mainForm.InvokeRequired)
                    mainForm.BeginInvoke((MethodInvoker)(mainForm.ShowLicenseForm));
                else
                    mainForm.ShowLicenseForm();
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// True for a licensed client that is not a trial, or for a trial that has not expired. If
        /// any of these calls throws a WebException, the decision falls back to comparing
        /// TrialExpires with the current UTC time, so an unreachable server does not lock out an
        /// in-date trial. Other exceptions propagate.
        /// </summary>
        internal bool IsLicenseActive(ClientLicense cl)
        {
            try
            {
                bool licensed = false;
                if (cl.IsLicensed == true)
                {
                    if (cl.IsTrial == true)
                    {
                        if (cl.IsTrialExpired() == true)
                            licensed = false;
                        else
                            licensed = true;
                    }
                    else
                        licensed = true;
                }
                return licensed;
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
                return false;
            }
            catch (WebException ex)
            {
                if (!cl.IsLicensed)
                    return false;
                if (!cl.IsTrial)
                    return true;
                // Example: a trial that expires at 12:00 UTC and is checked at 11:59 gives a
                // positive span and true. At 12:00 or later the span is zero or negative, which
                // gives false.
                return (cl.TrialExpires - DateTime.UtcNow) > TimeSpan.FromSeconds(0);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true only for a licensed trial whose IsTrialExpired reports expiry. Unlicensed
        /// clients, full licenses and any exception all give false. Because the method is static,
        /// it logs through a new SimpleLogger.
        /// </summary>
        internal static bool IsTrialExpired(ClientLicense cl)
        {
            try
            {
                if (cl.IsLicensed == true)
                {
                    if (cl.IsTrial == false)
                        return false;
                    else
                    {
                        if (cl.IsTrialExpired() == true)
                            return true;
                    }
                }
            }
            catch (ThreadAbortException abortException)
            {
                var logger = new SimpleLogger();
                logger.AddLog(LogEntryType.Debug, "License check aborted");
            }
            catch (Exception ex)
            {
                var logger = new SimpleLogger();
                logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            return false;
        }

        /// <summary>
        /// Asks the demo service for a new trial key tied to this machine's fingerprint. The note
        /// carries the UTC start time, and the subscriber string looks like "Platform=Desktop".
        /// Returns the service's answer, or an empty string if the call throws.
        /// </summary>
        internal string RequestTrialLicenseKey(int platform)
        {
            try
            {
                var ps = new PsDemoLicService();
                var machine = GetMachineID();
                string note = "Autotrial started: " + DateTime.UtcNow;
                string platformName;

                // An int with no matching platform maps to "Unknown" rather than failing, so the
                // request is still sent.
                switch (platform)
                {
                    case (int)MainForm.Platform.JigsawNinjaTrader:
                        platformName = "Jigsaw (Ninja)";
                        break;
                    case (int)MainForm.Platform.JigsawOec:
                        platformName = "Jigsaw";
                        break;
                    case (int)MainForm.Platform.NinjaTrader:
                        platformName = "NinjaTrader";
                        break;
                    case (int)MainForm.Platform.Desktop:
                        platformName = "Desktop";
                        break;
                    case (int)MainForm.Platform.Sierra:
                        platformName = "Sierra";
                        break;
                    default:
                        platformName = "Unknown";
                        break;
                }

                string subscriber = string.Format("Platform={0}", platformName);
                return ps.RequestNewTrialLicense(machine, note, subscriber);
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the FingerPrint value, or an empty string on any exception; in that case the
        /// trial request goes out with an empty machine id.
        /// </summary>
        public static string GetMachineID()
        {
            try
            {
                return FingerPrint.Value();
            }
            catch (ThreadAbortException abortException)
            {
                var logger = new SimpleLogger();
                logger.AddLog(LogEntryType.Debug, "License check aborted");
            }
            catch (Exception ex)
            {
                var logger = new SimpleLogger();
                logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the IsProfessional entry through Convert.ToBoolean. An unlicensed client gives
        /// false, and any exception from the lookup or the conversion is logged and also gives
        /// false.
        /// </summary>
        public bool IsProfessional(ClientLicense cl)
        {
            try
            {
                if (cl.IsLicensed == false) return false;
                return Convert.ToBoolean(cl.PropertyBag["IsProfessional"]);
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            return false;
        }

        /// <summary>
        /// Returns 10 for an empty key, 11 when the key does not fit the keyset, and 12 when the
        /// license is an expired trial after server validation. Otherwise it returns the server's
        /// EnumValidationStatus cast to int. Only an IOException is retried, up to three tries with
        /// a 500 ms pause. Any other failure, or a third IOException, ends in the outer catch and
        /// gives 0.
        /// </summary>
        internal int VerifyInstallKey(ClientLicense cl, string key)
        {
            try
            {
                int attempts = 0;
                // attempts is incremented inside the loop test, so the body runs with attempts 1,
                // 2 and 3. The pause follows the first and second failures only, and the third
                // IOException is rethrown.
                while (attempts++ < 3)
                {
                    try
                    {
                        // If GetClientLicense still returns null and the key is non-empty, the
                        // keyset call below throws, and the outer handler logs it and returns 0.
                        if (cl == null)
                            cl = GetClientLicense();

                        if (key.Length == 0)
                            return 10;

                        if (!cl.DoesInstallKeyMatchKeyset(key))
                            return 11;

                        EnumValidationStatus result = cl.ValidateAgainstServer(key);
                        // The expiry check runs after server validation, so for an expired trial,
                        // 12 replaces whatever the server returned.
                        if (IsTrialExpired(cl))
                            return 12;

                        return (int)result;
                    }
                    catch (IOException ex)
                    {
                        if (attempts < 3)
                        {
                            _logger.AddLog(LogEntryType.Debug, string.Format("Failed to access license file. Attempt {0}", attempts));
                            Thread.Sleep(500);
                        }
                        else throw;
                    }
                }
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
            return 0;
        }

        /// <summary>
        /// Turns a status into a dialog. Values below 10 are read as EnumValidationStatus and 10 to
        /// 12 as the local codes. Anything else, including 15, shows the generic failure text. Only
        /// OK uses the information-icon overload; every other case shows an error icon.
        /// </summary>
        internal void ShowValidationMessage(int validationEnum, Form mainForm)
        {
            try
            {
                if (validationEnum < 10) //EnumValidationStatus enumeration
                {
                    switch ((EnumValidationStatus)validationEnum)
                    {
                        case EnumValidationStatus.OK:
                            ShowActionMessageBox("The installation key is valid, and your installation has been licensed.", "Success", mainForm, true);
                            break;

                        case EnumValidationStatus.Failed:
                            ShowActionMessageBox("The installation key validation failed", "DorvoLor License Failure", mainForm);
                            break;

                        case EnumValidationStatus.InvalidKey:
                            ShowActionMessageBox("The installation key is not valid.  Please confirm that you entered it correctly.", "DorvoLor License Failure", mainForm);
                            break;

                        case EnumValidationStatus.Revoked:
                            ShowActionMessageBox("The installation key has been revoked.", "DorvoLor License Failure", mainForm);
                            break;

                        case EnumValidationStatus.Violation:
                            ShowActionMessageBox("The installation key has been used more times than allowed.", "DorvoLor License Failure", mainForm);
                            break;

                        default:
                            ShowActionMessageBox("The key validation failed.", "DorvoLor License Failure", mainForm);
                            break;
                    }
                }
                else
                {
                    switch (validationEnum)
                    {
                        case 10:
                            ShowActionMessageBox("The Installation Key is required.  Please enter a valid installation key.", "Data Entry Error", mainForm);
                            break;

                        case 11:
                            ShowActionMessageBox("The Installation Key is not valid.  Please confirm that you entered it correctly.", "Data Entry Error", mainForm);
                            break;

                        case 12:
                            ShowActionMessageBox("This Installation Key has expired.  Please enter a valid installation key or close license window to use free version.", "DorvoLor License Expired", mainForm);
                            break;

                        default:
                            ShowActionMessageBox("The key validation failed.", "DorvoLor License Failure", mainForm);
                            break;
                    }
                }
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Shows an error-icon message box on the form's thread. From another thread it posts the
        /// call with BeginInvoke and returns at once, without waiting for the user.
        /// </summary>
        void ShowActionMessageBox(string message, string caption, Form mainForm)
        {
            try
            {
                if (mainForm.InvokeRequired)
                    mainForm.BeginInvoke((MethodInvoker)(() => MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error)));
                else
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Works like the error overload but with an information icon. The success flag only
        /// selects this overload and is not otherwise read.
        /// </summary>
        void ShowActionMessageBox(string message, string caption, Form mainForm, bool success)
        {
            try
            {
                if (mainForm.InvokeRequired)
                    mainForm.BeginInvoke((MethodInvoker)(() => MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information)));
                else
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Status is the last result set by CheckLicenseStatus. FirstTimeRun is set only on status
        /// 1 and otherwise stays false.
        /// </summary>
        public int Status { get; set; }
        public bool FirstTimeRun { get; set; }
    }
    /// <summary>
    /// Keeps the outcome of the last check in static fields, so every instance and the rest of the
    /// program see the same result until the next Check.
    /// </summary>
    internal sealed class PsLicense
    {
        private readonly SimpleLogger _logger = new SimpleLogger();

        /// <summary>
        /// DateTime(1, 1, 1) and a status of -1 mark that no check has finished yet.
        /// </summary>
        static DateTime _lastChecked = new DateTime(1, 1, 1);

        /// <summary>
        /// Placeholder texts that remain until SetLicenseDetails fills in real details.
        /// </summary>
        static string _key = "UNLICENSED";
        static string _expires = "UNLICENSED";
        static string _licenseName = "UNCLICENSED";
        static string _trialActive = "UNLICENSED";
        static string _platform = "";

        static bool _isLicensed;
        static int _status = -1;
        static bool _isProfessional;

        public static bool IsRegistered { get; set; }

        public static bool Licensed
        {
            get { return _isLicensed; }
        }

        public static bool Professional
        {
            get { return _isProfessional; }
        }

        public static string Platform
        {
            get { return _platform; }
        }

        public static int Status
        {
            get { return _status; }
        }

        public static string Key
        {
            get { return _key; }
        }

        public static string Expires
        {
            get { return _expires; }
        }

        public static string LicenseName
        {
            get { return _licenseName; }
        }

        public static string TrialActive
        {
            get { return _trialActive; }
        }

        public static DateTime LastChecked
        {
            get { return _lastChecked; }
        }

        public static bool IsFirstTime { get; set; }

        /// <summary>
        /// Runs CheckLicenseStatus through a new License and records the status and the check time.
        /// On success it copies license details into the static fields. On the normal path it
        /// returns the status, which is 15 when the licensed platform does not match Desktop. After
        /// a WebException or other exception it returns 1 or -1 from the cached flag, and a thread
        /// abort returns -1.
        /// </summary>
        public int Check(MainForm mainForm, int platform, string version)
        {
            try
            {
                //check the license
                var licenseManager = new License();
                ClientLicense cl = licenseManager.GetClientLicense();
                
                _status = licenseManager.CheckLicenseStatus(cl, mainForm, platform);

                // Only status 1 counts as licensed; 12 (free mode) and every other code leave
                // _isLicensed false.
                _isLicensed = _status == 1;
                _lastChecked = cl.TimeProvider.GetUtcNow();
                if (_isLicensed)
                    UpdateLicenseInfo(licenseManager);
                else
                    _trialActive = "UNLICENSED";

                //Handle incorrect licensing by platform
                if (_isLicensed && platform == (int)MainForm.Platform.Desktop && !Platform.Equals("Desktop"))
                {
                    _status = 15;
                }

                //Is first time run spotted by valid calls above?
                IsFirstTime = licenseManager.FirstTimeRun;

                return _status;
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
                return -1;
            }
            catch (WebException webEx)
            {
                // After a server error, the client is rebuilt and judged locally. A full license,
                // or a trial whose TrialExpires is still later than UTC now, counts as licensed
                // and has its details copied.
                var licenseManager = new License();
                ClientLicense cl = licenseManager.GetClientLicense();
                _isLicensed = false;
                //Unable to validate license = assume good if within trial period - avoid preventing use if server down
                if (cl.IsLicensed)
                {
                    if (cl.IsTrial)
                    {
                        if ((cl.TrialExpires - DateTime.UtcNow) > TimeSpan.FromSeconds(0))
                            _isLicensed = true;
                    }
                    else
                        _isLicensed = true;
                } 
                if (!_isLicensed)
                {
                    _logger.AddLog(LogEntryType.Error, "License check failed as could not validate new license.");
                }
                else
                {
                    _logger.AddLog(LogEntryType.Info, "License check passed without validation.");
                    UpdateLicenseInfo(licenseManager);
                }
            }
            catch (Exception ex)
            {
                _logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
                _logger.AddLog(LogEntryType.Debug, string.Format("Exception type: {0}  base: {1}", ex.GetType(), ex.GetBaseException()));
            }

            // Reached only after an exception other than an abort. The cached flag becomes 1 or
            // -1, so codes such as 12 and 15 are not reported from this path.
            if (!_isLicensed) return -1;
            return 1;
        }

        /// <summary>
        /// Refreshes the static details from settings using a fresh License, without validating
        /// against the server.
        /// </summary>
        internal void UpdateLicenseInfo()
        {
            try
            {
                var licenseManager = new License();
                SetLicenseDetails(licenseManager);
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
            }
        }

        /// <summary>
        /// Copies details from a newly built client into the static fields and recomputes
        /// _isLicensed with the same rule as IsLicenseActive. When no client can be built, or any
        /// step throws, the fields get the support placeholders and licensing is cleared.
        /// </summary>
        private void SetLicenseDetails(License licenseManager)
        {
            try
            {
                ClientLicense cl = licenseManager.GetClientLicense();
                if (cl != null)
                {
                    _isProfessional = licenseManager.IsProfessional(cl);
                    _key = cl.InstallKey;
                    DateTime expiresTerm = cl.TrialExpires;
                    // TrialExpires is stored as text in the current culture's default format,
                    // whether or not the license is a trial.
                    _expires = expiresTerm.ToString();
                    _licenseName = cl.CustomerName;
                    _trialActive = cl.IsTrial ? "Trial" : "Licensed";
                    // The as cast gives null when the entry is not a string.
                    _platform = cl.PropertyBag["Platform"] as string;
                    object isRegistered;
                    // A missing IsRegistered entry counts as "0". An empty or "0" value means not
                    // registered, and any other value means registered.
                    if (!cl.PropertyBag.TryGetValue("IsRegistered", out isRegistered))
                    {
                        isRegistered = "0";
                    }
                    _logger.AddLog(LogEntryType.Debug, "Is Registered: " + isRegistered.ToString());
                    if (string.IsNullOrEmpty(isRegistered.ToString()) || isRegistered.ToString() == "0") IsRegistered = false;
                    else IsRegistered = true;
                    if (cl.IsLicensed == true)
                    {
                        if (cl.IsTrial == true)
                        {
                            if (cl.IsTrialExpired() == true)
                                _isLicensed = false;
                            else
                                _isLicensed = true;
                        }
                        else
                            _isLicensed = true;
                    }
                    else
                        _isLicensed = false;
                }
                else
                {
                    _isProfessional = false;
                    _key = "Contact Support";
                    _expires = "";
                    _licenseName = "Licensing Error";
                    _trialActive = "";
                    _platform = "";
                    _isLicensed = false;
                }
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
            }
            catch (Exception ex)
            {
                _isProfessional = false;
                _key = "Contact Support";
                _expires = "";
                _licenseName = "Licensing Error";
                _trialActive = "";
                _platform = "";
                _isLicensed = false;
                _logger.AddLog(LogEntryType.Error, string.Format("License check error: {0}", ex));
            }
        }

        /// <summary>
        /// Same as the parameterless overload, but reuses the caller's License, as Check does.
        /// </summary>
        internal void UpdateLicenseInfo(License licenseManager)
        {
            try
            {
                SetLicenseDetails(licenseManager);
            }
            catch (ThreadAbortException abortException)
            {
                _logger.AddLog(LogEntryType.Debug, "License check aborted");
            }
        }
    }
}
