namespace DorvoLor.Lib
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;

    using DorvoLor.Logger.Logging;

    public class HotkeyForm : Form
    {
        public class HotkeyChangedEventArgs : EventArgs
        {
            public readonly string Hotkey = "";

            public HotkeyChangedEventArgs(string hotkey)
            {
                this.Hotkey = hotkey;
            }
        }

        internal class HotKeySequence
        {
            readonly DorvoLor.Logger.Logging.SimpleLogger Logger = new DorvoLor.Logger.Logging.SimpleLogger();

            private int _keyCount;
            private string _keySequence = string.Empty;

            private string _keySequencePrev = string.Empty;

            private static readonly string[] _functionKeys = new[]
            {
                "F1",
                "F2",
                "F3",
                "F4",
                "F5",
                "F6",
                "F7",
                "F8",
                "F9",
                "F10",
                "F11",
                "F12",
                "F13",
                "F14",
                "F15",
                "F16",
                "F17",
                "F18",
                "F19",
                "F20",
                "F21",
                "F22",
                "F23",
                "F24"
            };

            private static readonly string[] _regularKeys = new[]
            {
                "A",
                "B",
                "C",
                "D",
                "E",
                "F",
                "G",
                "H",
                "I",
                "J",
                "K",
                "L",
                "M",
                "N",
                "O",
                "P",
                "Q",
                "R",
                "S",
                "T",
                "U",
                "V",
                "W",
                "X",
                "Y",
                "Z",
                "0",
                "1",
                "2",
                "3",
                "4",
                "5",
                "6",
                "7",
                "8",
                "9"
            };

            private static readonly string[] _modifierKeys = new[] { "Shift", "Alt", "Ctrl" };

            private static readonly string[] _ignorekeys = new[] { "Tab", "Esc" };

            internal string CheckKeySequence()
            {
                try
                {
                    int ordinaryKeyFound = 0;
                    int modifierKeyFound = 0;

                    foreach (string key in _keySequence.Split('+'))
                    {
                        if (key.Equals("Alt"))
                        {
                            modifierKeyFound++;
                        }
                        else if (key.Equals("Ctrl"))
                        {
                            modifierKeyFound++;
                        }
                        else if (key.Equals("Shift"))
                        {
                            modifierKeyFound++;
                        }
                        else
                        {
                            ordinaryKeyFound++;
                        }
                    }

                    if (ordinaryKeyFound > 1) return string.Format("Too many keys");
                    if (modifierKeyFound == 0) return string.Format("No modifier key (Ctrl, Alt, Shift)");
                    if (ordinaryKeyFound == 0) return string.Format("No hotkey deteected");

                    return "Sequence OK";
                }
                catch (Exception err)
                {
                    this.Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
                }
                return string.Empty;
            }

            internal void OnKeyPressed(KeyEventArgs e, out string keys)
            {
                keys = string.Empty;
                try
                {
                    string key = GetKeyString(e);

                    bool isModifier = _modifierKeys.Contains(key);

                    // Ignore repeating modifier keys
                    if (isModifier && _keySequence.Contains(key))
                    {
                        return;
                    }

                    // Ignore repeating ordinary keys
                    var sequenceItems = _keySequence.Split('+').Except(_modifierKeys);
                    if (!isModifier && sequenceItems.Contains(key))
                    {
                        return;
                    }

                    if (_ignorekeys.Contains(key))
                    {
                        e.SuppressKeyPress = true;
                        return;
                    }

                    this._keySequencePrev = this._keySequence;

                    if (string.IsNullOrEmpty(this._keySequence))
                    {
                        this._keySequence = key;
                    }
                    else
                    {
                        this._keySequence = this._keySequence + "+" + key;
                    }

                    this._keyCount++;
                    keys = this._keySequence;

                }
                catch (Exception err)
                {
                    this.Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
                }
            }

            internal void OnKeyReleased(KeyEventArgs e, out bool complete)
            {
                complete = false;
                try
                {
                    string k = this.GetKeyString(e);
                    if (!this._keySequencePrev.Equals(this._keySequence))
                    {
                        this._keyCount--;
                    }
                    if (this._keyCount == 0)
                    {
                        complete = true;
                    }
                }
                catch (Exception err)
                {
                    this.Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
                }
            }

            internal string GetKeySequence()
            {
                return this._keySequence;
            }

            private string GetKeyString(KeyEventArgs e)
            {
                string key = "";
                try
                {
                    switch (e.KeyCode)
                    {
                        case System.Windows.Forms.Keys.Menu:
                            key = "Alt";
                            break;
                        case System.Windows.Forms.Keys.Alt:
                            key = "Alt";
                            break;
                        case System.Windows.Forms.Keys.Shift:
                            key = "Shift";
                            break;
                        case System.Windows.Forms.Keys.ShiftKey:
                            key = "Shift";
                            break;
                        case System.Windows.Forms.Keys.LShiftKey:
                            key = "Shift";
                            break;
                        case System.Windows.Forms.Keys.RShiftKey:
                            key = "Shift";
                            break;
                        case System.Windows.Forms.Keys.Control:
                            key = "Ctrl";
                            break;
                        case System.Windows.Forms.Keys.ControlKey:
                            key = "Ctrl";
                            break;

                        default:
                            key = e.KeyCode.ToString();
                            break;
                    }

                }
                catch (Exception err)
                {
                    this.Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
                }
                return key;
            }
        }

        private System.ComponentModel.IContainer components;
        private static HotkeyForm.HotKeySequence _hotKeySequence;
        private static Form _mainForm;
        private static TextBox _invisibleTextbox;

        public HotkeyForm(Form mainForm, Dictionary<int, GlobalHotkey> hotkeys)
        {
            this.InitializeComponent();

            this.KeyPreview = true;
            HotkeyForm._mainForm = mainForm;
            HotkeyForm._invisibleTextbox = this.textBoxFocus;
            HotkeyRegister = hotkeys;

            this.ShowDialog(mainForm);
        }

        static readonly DorvoLor.Logger.Logging.SimpleLogger Logger = new DorvoLor.Logger.Logging.SimpleLogger();

        public static Dictionary<string, string> GlobalHotkeys = new Dictionary<string, string>();

        public static event EventHandler<HotkeyChangedEventArgs> HotkeyChanged;

        protected static void OnHotkeyChanged(HotkeyChangedEventArgs e)
        {
            var handler = HotkeyChanged;
            if (handler != null) handler(null, e);
        }

        public static Dictionary<Int32, GlobalHotkey> HotkeyRegister { get; set; }

        internal static void DeleteHK(TextBox textbox, string key)
        {
            try
            {
                string txtdata = string.Empty;

                if (!key.Contains("Global"))
                {
                    HotkeyLookup(key, out txtdata);
                }
                else
                {
                    GlobalHotkeyRegister.Instance.Lookup(key, out txtdata);
                }

                if (txtdata != null)
                {
                    if (!txtdata.Equals(string.Empty))
                    {
                        DialogResult dr = MessageBox.Show(String.Format("Do you want to delete hotkey sequence {0}", txtdata), "Delete Hotkey", MessageBoxButtons.YesNo);

                        if (dr == DialogResult.Yes)
                        {
                            bool removed = HotkeyForm.RemoveHotkey(key);
                            if (removed)
                            {
                                textbox.Text = string.Empty;
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }
        }

        internal static void NewHKEnter(TextBox textbox, string key)
        {
            try
            {
                HotkeyForm._hotKeySequence = new HotKeySequence();
                textbox.Clear();
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }
        }

        internal static void NewHKLeave(TextBox textbox, string key)
        {
            try
            {
                HotkeyForm._hotKeySequence = null;

                if (textbox.Text == string.Empty)
                {
                    string keySequence = string.Empty;
                    if (HotkeyForm.HotkeyLookup(key, out keySequence))
                    {
                        textbox.Text = keySequence;
                    }
                }
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }
        }

        internal static void NewHKKeyDown(TextBox textbox, KeyEventArgs e)
        {
            try
            {
                string keys = "";
                HotkeyForm._hotKeySequence.OnKeyPressed(e, out keys);

                textbox.Text = keys;
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }
        }

        internal static void NewHKKeyUp(TextBox textbox, string hotkeyName, KeyEventArgs e)
        {
            try
            {
                string keys = HotkeyForm._hotKeySequence.GetKeySequence();
                bool complete = false;
                HotkeyForm._hotKeySequence.OnKeyReleased(e, out complete);

                textbox.Text = keys;

                if (complete)
                {
                    keys = _hotKeySequence.CheckKeySequence();

                    if (keys.Contains("Sequence OK"))
                    {
                        if (hotkeyName.Contains("Global"))
                        {
                            keys = RegisterGlobalHotkey(hotkeyName, keys);
                        }
                        else
                        {
                            keys = RegisterLocalHotkey(hotkeyName, keys);
                        }
                    }

                    textbox.Text = keys;

                    _invisibleTextbox.Focus();
                }
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }
        }

        internal static bool RemoveHotkey(string keyName)
        {
            try
            {
                if (!keyName.Contains("Global"))
                {
                    var hotkeyId = HotkeyForm.GetHotkey(keyName, HotkeyRegister, _mainForm.Handle);
                    if (hotkeyId != 0)
                    {
                        if (HotkeyRegister[hotkeyId].Unregister())
                        {
                            var keySequence = HotkeyRegister[hotkeyId].GetKeySequence();

                            HotkeyRegister.Remove(hotkeyId);
                            Logger.AddLog(LogEntryType.Debug, string.Format("Unregistered local hotkey: {0}", keySequence));
                            return true;
                        }
                    }
                }
                else
                {
                    if (GlobalHotkeyRegister.Instance.UnregisterHotkey(keyName))
                    {
                        XMLRemoveGlobalHotkey(keyName);

                        return true;
                    }
                }
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }
            return false;
        }

        internal static int GetHotkey(string hotkey, Dictionary<int, GlobalHotkey> dict, IntPtr formHandle)
        {
            try
            {
                KeyValuePair<int, GlobalHotkey> result = dict.FirstOrDefault(k => k.Value.Name.Equals(hotkey) && k.Value.GetForm() == formHandle);
                return result.Key; // zero if item not found
            }
            catch { }
            return 0;
        }

        internal static bool HotkeyLookup(string hotkey, out string sequence)
        {
            sequence = string.Empty;
            try
            {
                GlobalHotkey result = HotkeyRegister.Values.FirstOrDefault(k => k.Name.Equals(hotkey));

                if (result != null)
                {
                    sequence = result.GetKeySequence();
                    return true;
                }
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }
            return false;
        }

        internal static string RegisterGlobalHotkey(string hotkeyName, string text)
        {
            try
            {
                string keys = _hotKeySequence.GetKeySequence();

                if (GlobalHotkeyRegister.Instance.RegisterNewHotkey(keys, hotkeyName))
                {
                    text = string.Format("Hotkey registered: {0}", keys);

                    XMLAddNewGlobalHotkey(hotkeyName, keys);

                }
                else
                {
                    text = string.Format("Failed to register: {0}", keys);
                }
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }

            return text;
        }

        internal static string RegisterLocalHotkey(string hotkeyName, string text)
        {
            try
            {
                IntPtr handle = _mainForm.Handle;

                var ghk = new GlobalHotkey(_hotKeySequence.GetKeySequence(), handle, hotkeyName);

                if (ghk.Register())
                {
                    HotkeyRegister.Add(ghk.ID, ghk);
                    text = string.Format("Hotkey registered: {0}", _hotKeySequence.GetKeySequence());
                    HotkeyForm.OnHotkeyChanged(new HotkeyChangedEventArgs(hotkeyName + "|" + _hotKeySequence.GetKeySequence()));

                    Logger.AddLog(LogEntryType.Debug, string.Format("Local Hotkey registered: {0}", _hotKeySequence.GetKeySequence()));

                    foreach (GlobalHotkey hk in HotkeyRegister.Values.Where(k => k.Name == hotkeyName && k.ID != ghk.ID).Select(k => k).ToList())
                    {
                        Unregister(hk);
                    }
                }
                else
                {
                    text = string.Format("Hotkey failed: {0}", _hotKeySequence.GetKeySequence());
                }
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }

            return text;
        }

        internal static bool Unregister(GlobalHotkey ghk)
        {
            try
            {
                if (ghk.Unregister())
                {
                    HotkeyRegister.Remove(ghk.ID);
                    Logger.AddLog(LogEntryType.Debug, string.Format("Unregistered local hotkey: {0}", ghk.GetKeySequence(), ghk.GetForm()));

                    return true;
                }
                else
                {
                    Logger.AddLog(LogEntryType.Error, string.Format("Failed to unregister local hotkey: {0}", ghk.GetKeySequence(), ghk.GetForm()));
                }
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }
            return false;
        }

        internal static void XMLAddNewGlobalHotkey(string hotkeyName, string keySequence)
        {
            try
            {
                SettingsHandler.DorvoLorSettingsClass pssc = SettingsHandler.GetDorvoLorSavedXmlSettings();

                int index = pssc.GlobalHotkeys.FindIndex(k => k.Name.Equals(hotkeyName));

                if (index >= 0)
                {
                    pssc.GlobalHotkeys[index] = new HotkeySerializable { Name = hotkeyName, Sequence = keySequence };
                }
                else
                {
                    pssc.GlobalHotkeys.Add(new HotkeySerializable { Name = hotkeyName, Sequence = keySequence });
                }

                SettingsHandler.SaveSettingsToXml(pssc);
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }
        }

        internal static void XMLRemoveGlobalHotkey(string keyName)
        {
            try
            {
                SettingsHandler.DorvoLorSettingsClass pssc = SettingsHandler.GetDorvoLorSavedXmlSettings();

                int index = pssc.GlobalHotkeys.FindIndex(k => k.Name.Equals(keyName));
                if (index >= 0)
                {
                    pssc.GlobalHotkeys.RemoveAt(index);
                }

                SettingsHandler.SaveSettingsToXml(pssc);
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }
        }

        internal void RemoveGlobalHotkey(string hotkeyName, Dictionary<int, GlobalHotkey> ghkRegister, IntPtr formHandle)
        {
            try
            {
                int id = HotkeyForm.GetHotkey(hotkeyName, ghkRegister, formHandle);
                if (id != 0)
                {
                    if (!ghkRegister[id].Unregister())
                    {
                        Logger.AddLog(LogEntryType.Error, string.Format("Failed to unregister global hotkey: {0} for form {1}", ghkRegister[id].GetKeySequence(), formHandle));
                    }
                    ghkRegister.Remove(id);
                }
            }
            catch (Exception err)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), err);
            }
        }

        private void HotkeyFormClosing(object sender, FormClosingEventArgs e)
        {
            GlobalHotkeys.Clear();
        }

        private void HotkeyForm_Load(object sender, EventArgs e)
        {

        }

        public static void LoadGlobalHotkeys()
        {
            string mydocsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\DorvoLor\";

            XmlSerializer xs = new XmlSerializer(typeof(SettingsHandler.DorvoLorSettingsClass));
            using (Stream stream = File.OpenRead(mydocsPath + "settings.xml"))
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                if (HotkeyForm.GlobalHotkeys != null)
                {
                    if (HotkeyForm.GlobalHotkeys.Count > 0)
                    {
                        HotkeyForm.GlobalHotkeys.Clear();
                    }
                }

                SettingsHandler.DorvoLorSettingsClass savedSettings = (SettingsHandler.DorvoLorSettingsClass)xs.Deserialize(reader);

                foreach (var item in savedSettings.GlobalHotkeys)
                {
                    HotkeyForm.GlobalHotkeys.Add(item.Name, item.Sequence);
                }
            }
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HotkeyForm));
            this.textBoxFocus = new System.Windows.Forms.TextBox();
            this.hotkeyUserControl6 = new DorvoLor.Lib.HotkeyUserControl();
            this.hotkeyUserControl5 = new DorvoLor.Lib.HotkeyUserControl();
            this.hotkeyUserControl4 = new DorvoLor.Lib.HotkeyUserControl();
            this.hotkeyUserControl3 = new DorvoLor.Lib.HotkeyUserControl();
            this.hotkeyUserControl2 = new DorvoLor.Lib.HotkeyUserControl();
            this.hotkeyUserControl1 = new DorvoLor.Lib.HotkeyUserControl();
            this.hotkeyUserControl7 = new DorvoLor.Lib.HotkeyUserControl();
            this.hotkeyUserControl8 = new DorvoLor.Lib.HotkeyUserControl();
            this.SuspendLayout();
            this.textBoxFocus.Location = new System.Drawing.Point(4, 78);
            this.textBoxFocus.Name = "textBoxFocus";
            this.textBoxFocus.Size = new System.Drawing.Size(0, 20);
            this.textBoxFocus.TabIndex = 6;
            this.textBoxFocus.TabStop = false;
            this.hotkeyUserControl6.HotkeyAction = "HotkeyGlobalAckAlerts";
            this.hotkeyUserControl6.HotkeyDescription = "Ack Alerts All";
            this.hotkeyUserControl6.Location = new System.Drawing.Point(4, 126);
            this.hotkeyUserControl6.Name = "hotkeyUserControl6";
            this.hotkeyUserControl6.Size = new System.Drawing.Size(323, 27);
            this.hotkeyUserControl6.TabIndex = 10;
            this.hotkeyUserControl5.HotkeyAction = "HotkeyLocalAckAlerts";
            this.hotkeyUserControl5.HotkeyDescription = "Ack Alert";
            this.hotkeyUserControl5.Location = new System.Drawing.Point(4, 102);
            this.hotkeyUserControl5.Name = "hotkeyUserControl5";
            this.hotkeyUserControl5.Size = new System.Drawing.Size(323, 27);
            this.hotkeyUserControl5.TabIndex = 9;
            this.hotkeyUserControl4.HotkeyAction = "HotkeyGlobalMute";
            this.hotkeyUserControl4.HotkeyDescription = "Mute All";
            this.hotkeyUserControl4.Location = new System.Drawing.Point(3, 78);
            this.hotkeyUserControl4.Name = "hotkeyUserControl4";
            this.hotkeyUserControl4.Size = new System.Drawing.Size(323, 27);
            this.hotkeyUserControl4.TabIndex = 10;
            this.hotkeyUserControl3.HotkeyAction = "HotkeyLocalMute";
            this.hotkeyUserControl3.HotkeyDescription = "Mute";
            this.hotkeyUserControl3.Location = new System.Drawing.Point(3, 55);
            this.hotkeyUserControl3.Name = "hotkeyUserControl3";
            this.hotkeyUserControl3.Size = new System.Drawing.Size(323, 27);
            this.hotkeyUserControl3.TabIndex = 9;
            this.hotkeyUserControl2.HotkeyAction = "HotkeyGlobalCenter";
            this.hotkeyUserControl2.HotkeyDescription = "Center All";
            this.hotkeyUserControl2.Location = new System.Drawing.Point(3, 30);
            this.hotkeyUserControl2.Name = "hotkeyUserControl2";
            this.hotkeyUserControl2.Size = new System.Drawing.Size(323, 27);
            this.hotkeyUserControl2.TabIndex = 10;
            this.hotkeyUserControl1.HotkeyAction = "HotkeyLocalCenter";
            this.hotkeyUserControl1.HotkeyDescription = "Center";
            this.hotkeyUserControl1.Location = new System.Drawing.Point(3, 7);
            this.hotkeyUserControl1.Name = "hotkeyUserControl1";
            this.hotkeyUserControl1.Size = new System.Drawing.Size(323, 27);
            this.hotkeyUserControl1.TabIndex = 9;
            this.hotkeyUserControl7.HotkeyAction = "HotkeyLocalResetVP";
            this.hotkeyUserControl7.HotkeyDescription = "Reset VP";
            this.hotkeyUserControl7.Location = new System.Drawing.Point(4, 150);
            this.hotkeyUserControl7.Name = "hotkeyUserControl7";
            this.hotkeyUserControl7.Size = new System.Drawing.Size(323, 27);
            this.hotkeyUserControl7.TabIndex = 11;
            this.hotkeyUserControl8.HotkeyAction = "HotkeyGlobalResetVP";
            this.hotkeyUserControl8.HotkeyDescription = "Reset VP All";
            this.hotkeyUserControl8.Location = new System.Drawing.Point(4, 174);
            this.hotkeyUserControl8.Name = "hotkeyUserControl8";
            this.hotkeyUserControl8.Size = new System.Drawing.Size(323, 27);
            this.hotkeyUserControl8.TabIndex = 12;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 262);
            this.Controls.Add(this.hotkeyUserControl8);
            this.Controls.Add(this.hotkeyUserControl7);
            this.Controls.Add(this.hotkeyUserControl6);
            this.Controls.Add(this.hotkeyUserControl5);
            this.Controls.Add(this.hotkeyUserControl4);
            this.Controls.Add(this.hotkeyUserControl3);
            this.Controls.Add(this.hotkeyUserControl2);
            this.Controls.Add(this.hotkeyUserControl1);
            this.Controls.Add(this.textBoxFocus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HotkeyForm";
            this.Text = "Hotkey Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HotkeyFormClosing);
            this.Load += new System.EventHandler(this.HotkeyForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private TextBox textBoxFocus;

        private HotkeyUserControl hotkeyUserControl1;
        private HotkeyUserControl hotkeyUserControl2;
        private HotkeyUserControl hotkeyUserControl3;
        private HotkeyUserControl hotkeyUserControl4;
        private HotkeyUserControl hotkeyUserControl5;
        private HotkeyUserControl hotkeyUserControl6;
        private HotkeyUserControl hotkeyUserControl7;
        private HotkeyUserControl hotkeyUserControl8;

        #endregion
    }
}
