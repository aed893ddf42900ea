/*
 * Wraps one system-wide keyboard shortcut tied to a window handle, and registers or removes it
 * through the user32 RegisterHotKey and UnregisterHotKey calls. A constructor sets the modifier
 * bits, the virtual key and the handle, then derives ID from them through GetHashCode. Register
 * and Unregister both pass that same ID, so one instance must do both. Getkeys and GetKeySequence
 * convert between the bit form and text such as "Ctrl+Shift+F5". Each method catches and logs its
 * exceptions, leaving partial state or a false, zero or empty result.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DorvoLor.Logger.Logging;

namespace DorvoLor.Lib
{
    public class GlobalHotkey
    {
        private static readonly SimpleLogger Logger = new SimpleLogger();
        
        /// <summary>
        /// SetLastError lets Register and Unregister read the Windows error code through
        /// Marshal.GetLastWin32Error after a failed call.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);
        
        public int ID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Holds the bits Getkeys writes: Alt 0x0001, Ctrl 0x0002, Shift 0x0004.
        /// </summary>
        private int modifier;
        public int Modifier { get { return modifier; } set { modifier = value; } }
        /// <summary>
        /// Holds the virtual key code as the int value of a Keys member.
        /// </summary>
        private int key;
        public int Key { get { return key; } set { key = value; } }
        /// <summary>
        /// The window that receives the hotkey's WM_HOTKEY messages; it is also folded into ID.
        /// </summary>
        private IntPtr hWnd;

        public GlobalHotkey(int modifier, Keys key, Form form, string hkname)
        {
            try
            {
                this.modifier = modifier;
                this.key = (int)key;
                // Reading Handle creates the form's window if it does not exist yet. A null form
                // throws here and the exception is logged, leaving hWnd, ID and Name unset.
                this.hWnd = form.Handle;
                // hWnd must be assigned before this line because GetHashCode reads it.
                this.ID = this.GetHashCode();
                this.Name = hkname;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        public GlobalHotkey(string sequence, IntPtr frmHandle, string hkname)
        {
            try
            {
                // Getkeys writes straight into the fields and catches its own errors, so a bad
                // sequence still produces a finished object, possibly with key 0.
                Getkeys(sequence, out modifier, out key);
                hWnd = frmHandle;
                ID = this.GetHashCode();
                Name = hkname;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        public GlobalHotkey(GlobalHotkey ghk, IntPtr frmHandle)
        {
            try
            {
                this.modifier = ghk.modifier;
                this.key = ghk.key;
                this.hWnd = frmHandle;
                this.Name = ghk.Name;

                // ID is recomputed from the new handle rather than copied from ghk.
                this.ID = this.GetHashCode();
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Splits on '+' and matches tokens case-sensitively. Each modifier token adds its bit, so
        /// a repeated token adds twice: "Alt+Alt" gives 0x0002, the Ctrl bit. Any other token goes
        /// to Enum.Parse, and the last such token wins. For example, "Ctrl+Shift+F5" gives
        /// modifiers 0x0006 and hotkey Keys.F5. An unknown token throws, the exception is logged,
        /// and parsing stops with the values reached so far.
        /// </summary>
        public void Getkeys(string sequence, out int modifiers, out int hotkey)
        {
            modifiers = 0;
            hotkey = 0;

            try
            {
                foreach (string s in sequence.Split('+'))
                {
                    if (s.Equals("Alt"))
                        modifiers += 0x0001;
                    else if (s.Equals("Ctrl"))
                        modifiers += 0x0002;
                    else if (s.Equals("Shift"))
                        modifiers += 0x0004;
                    else
                        hotkey = (int)Enum.Parse(typeof(Keys), s);
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Returns the stored window handle, not a Form object.
        /// </summary>
        public IntPtr GetForm()
        {
            try
            {
                return hWnd;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Combines the three values with XOR. For example, modifier 0x0002, key 0x70 (F1) and
        /// handle 0x1000 give 0x1072. In a 64-bit process, ToInt32 throws OverflowException for a
        /// handle outside the 32-bit range, and the method then logs it and returns 0.
        /// </summary>
        public override int GetHashCode()
        {
            try
            {
                return modifier ^ key ^ hWnd.ToInt32();
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }

            return 0;
        }

        /// <summary>
        /// Returns false instead of throwing when Windows refuses the combination, for example when
        /// it is already registered.
        /// </summary>
        public bool Register()
        {
            try
            {
                if (!RegisterHotKey(hWnd, ID, modifier, key))
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());

                return true;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, System.Reflection.MethodBase.GetCurrentMethod(), ex);
                return false;
            }
        }

        /// <summary>
        /// Uses the ID computed at construction, so changing Modifier or Key after Register does
        /// not change which registration is removed.
        /// </summary>
        public bool Unregister()
        {
            try
            {
                if (!UnregisterHotKey(hWnd, ID))
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());

                return true;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }

            return false;
        }

        /// <summary>
        /// Emits the modifiers in a fixed Ctrl, Alt, Shift order, whatever order they were parsed
        /// in, then the key name. Modifier 0x0005 with Keys.A gives "Alt+Shift+A", which Getkeys
        /// accepts again.
        /// </summary>
        public string GetKeySequence()
        {
            try
            {
                string s = string.Empty;

                if ((modifier & 0x0002) == 0x0002)
                    s += "Ctrl+";
                if ((modifier & 0x0001) == 0x0001)
                    s += "Alt+";
                if ((modifier & 0x0004) == 0x0004)
                    s += "Shift+";

                s += ((Keys)key).ToString();

                return s;
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }

            return string.Empty;
        }
    }
}
