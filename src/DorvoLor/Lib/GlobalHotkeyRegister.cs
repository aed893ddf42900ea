using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using DorvoLor.Logger.Logging;

namespace DorvoLor.Lib
{
    /// <summary>
    /// The global hotkeys, shared by every open window. A key combination can be registered by
    /// one window only, so each hotkey is registered on the first window and a press acts on all
    /// of them. When that window closes, its hotkeys move to the next one. The hotkeys are saved
    /// in settings.xml by HotkeyForm.
    /// </summary>
    public class GlobalHotkeyRegister
    {
        private static readonly SimpleLogger Logger = new SimpleLogger();

        private static readonly GlobalHotkeyRegister _instance = new GlobalHotkeyRegister();

        private readonly object _lock = new object();

        /// <summary>
        /// The windows, in the order they registered; hotkeys are registered on the first.
        /// </summary>
        private readonly List<IntPtr> _forms = new List<IntPtr>();

        /// <summary>
        /// The registered hotkeys, by ID.
        /// </summary>
        private readonly Dictionary<int, GlobalHotkey> _register = new Dictionary<int, GlobalHotkey>();

        private GlobalHotkeyRegister()
        {
        }

        public static GlobalHotkeyRegister Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Adds a window. The first one registers the hotkeys saved in settings.xml.
        /// </summary>
        public void RegisterNewForm(IntPtr formHandle)
        {
            try
            {
                lock (_lock)
                {
                    if (_forms.Contains(formHandle))
                    {
                        return;
                    }

                    _forms.Add(formHandle);
                    if (_forms.Count > 1)
                    {
                        return;
                    }

                    HotkeyForm.LoadGlobalHotkeys();
                    foreach (var hotkey in HotkeyForm.GlobalHotkeys)
                    {
                        Register(new GlobalHotkey(hotkey.Value, formHandle, hotkey.Key));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Removes a closing window, and moves the hotkeys registered on it to the next window.
        /// </summary>
        public void DeregisterForm(IntPtr formHandle)
        {
            try
            {
                lock (_lock)
                {
                    _forms.Remove(formHandle);

                    foreach (var hotkey in _register.Values.Where(x => x.GetForm() == formHandle).ToList())
                    {
                        hotkey.Unregister();
                        _register.Remove(hotkey.ID);

                        if (_forms.Count > 0)
                        {
                            Register(new GlobalHotkey(hotkey, _forms[0]));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Registers keySequence (such as "Ctrl+Alt+K") as the hotkey hotkeyName, in place of the
        /// one it had. False when no window is open or the registration fails.
        /// </summary>
        public bool RegisterNewHotkey(string keySequence, string hotkeyName)
        {
            try
            {
                lock (_lock)
                {
                    if (_forms.Count == 0)
                    {
                        return false;
                    }

                    var hotkey = new GlobalHotkey(keySequence, _forms[0], hotkeyName);
                    if (!Register(hotkey))
                    {
                        return false;
                    }

                    foreach (var old in _register.Values.Where(x => x.Name == hotkeyName && x.ID != hotkey.ID).ToList())
                    {
                        old.Unregister();
                        _register.Remove(old.ID);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            return false;
        }

        /// <summary>
        /// Unregisters the hotkey hotkeyName. False when it is not registered or cannot be
        /// unregistered.
        /// </summary>
        public bool UnregisterHotkey(string hotkeyName)
        {
            try
            {
                lock (_lock)
                {
                    var hotkey = _register.Values.FirstOrDefault(x => x.Name == hotkeyName);
                    if (hotkey != null && hotkey.Unregister())
                    {
                        _register.Remove(hotkey.ID);
                        Logger.AddLog(LogEntryType.Debug, string.Format("Unregistered global hotkey: {0}", hotkey.GetKeySequence()));
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            return false;
        }

        /// <summary>
        /// The key sequence of the registered hotkey hotkeyName; empty when there is none.
        /// </summary>
        public bool Lookup(string hotkeyName, out string keySequence)
        {
            keySequence = string.Empty;
            try
            {
                lock (_lock)
                {
                    var hotkey = _register.Values.FirstOrDefault(x => x.Name == hotkeyName);
                    if (hotkey != null)
                    {
                        keySequence = hotkey.GetKeySequence();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }

            return false;
        }

        /// <summary>
        /// Runs the action of the hotkey with this ID in every window.
        /// </summary>
        public void GlobalHotkeyPressed(int id)
        {
            try
            {
                GlobalHotkey hotkey;
                List<MainForm> forms;
                lock (_lock)
                {
                    if (!_register.TryGetValue(id, out hotkey))
                    {
                        return;
                    }

                    forms = _forms.Select(Control.FromHandle).OfType<MainForm>().ToList();
                }

                Logger.AddLog(LogEntryType.Debug, string.Format("Global hotkey pressed: {0}", hotkey.Name));
                foreach (var form in forms)
                {
                    // Each window is acted on in its own thread.
                    form.BeginInvoke((MethodInvoker)(() => HotkeyAction(form, hotkey.Name)));
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        private static void HotkeyAction(MainForm form, string hotkeyName)
        {
            switch (hotkeyName)
            {
                case "HotkeyGlobalCenter":
                    form.CenterButtonClick();
                    break;
                case "HotkeyGlobalMute":
                    form.GlobalMute();
                    break;
                case "HotkeyGlobalAckAlerts":
                    form.AcknowledgeAlerts();
                    break;
                case "HotkeyGlobalResetVP":
                    form.ResetVp();
                    break;
            }
        }

        private bool Register(GlobalHotkey hotkey)
        {
            if (!hotkey.Register())
            {
                return false;
            }

            _register[hotkey.ID] = hotkey;
            Logger.AddLog(LogEntryType.Debug, string.Format("Global hotkey registered: {0}", hotkey.GetKeySequence()));
            return true;
        }
    }
}
