/*
 * Applies the user's menu toggles and options dialog changes to the main form, and runs the time
 * checks for trading sessions and scheduled alerts. The menu handlers flip private flags, enable
 * or grey out the volume inputs, and then raise OnSettingsChanged. ToolStripMenuItemOptionsClick
 * opens the options dialog, whose live property edits go through PropertyChangedHandler while it
 * is open. When the dialog closes, InitializeOptions reapplies every option to the grid, audio,
 * session and alert state. SessionMonitor and ScheduledAlertsMonitor read that state on each call
 * to decide when a session starts or an alert sound plays.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Web;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Midi;
using DorvoLor.Logger.Logging;

namespace DorvoLor.Lib
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Fires the session start once while the clock is within one second of _nextSession's time
		/// of day, then moves _nextSession on to the following entry, wrapping to the first. For
		/// example, with sessions 09:30 and 16:00, firing at 16:00 sets the next session to 09:30.
		/// Only the time of day is compared, so the date part of each entry does not matter.
		/// DateTime.MaxValue means no session is scheduled.
		/// </summary>
		private void SessionMonitor()
		{
			try
			{
				checked
				{
					if (DateTime.Compare(this._nextSession, DateTime.MaxValue) < 0)
					{
						if (Math.Abs(DateTime.Now.TimeOfDay.TotalSeconds - this._nextSession.TimeOfDay.TotalSeconds) < 1.0)
						{
							// _newSessionActive stays true for the rest of the one-second window,
							// so repeated calls inside that window do not reset or alert again.
							if (!this._newSessionActive)
							{
								this.ResetVp();
								if (this._options.EnableSessionAlerts)
								{
									this.ScheduleEventTune(8);
								}
								int sessionIndex = this._sessionTimes.FindIndex((DateTime x) => x.Equals(this._nextSession));
								// The last session wraps to index 0, so sessions repeat every day.
								this._nextSession = ((sessionIndex < this._sessionTimes.Count - 1) ? this._sessionTimes[sessionIndex + 1] : this._sessionTimes[0]);
							}
							this._newSessionActive = true;
						}
						else
						{
							this._newSessionActive = false;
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
		/// Plays at most one scheduled sound per call and returns true when it does; it returns
		/// false otherwise, including after a logged exception. The alert is checked before its
		/// warning, so if both are due the alert plays on this call and the warning waits for a
		/// later one.
		/// </summary>
		private bool ScheduledAlertsMonitor()
		{
			try
			{
				// Once every alert for the day has passed, _nextScheduledAlert is MaxValue and the
				// times are rebuilt in the 00:00 minute. _newDay makes that happen once during
				// that minute, and it is cleared again from 00:01 on.
				if (this._nextScheduledAlert.CompareTo(DateTime.MaxValue) >= 0)
				{
					if (DateTime.Now.Hour == 0 && DateTime.Now.Minute == 0 && !this._newDay)
					{
						this._newDay = true;
						this.InitializeAlertTimes();
					}
					else if (DateTime.Now.Minute > 0 && this._newDay)
					{
						this._newDay = false;
					}
				}
				if (DateTime.Compare(DateTime.Now, this._nextScheduledAlert) >= 0)
				{
					this._squawkActive = true;
					string alertSound = string.IsNullOrEmpty(this._options.AlertSound) ? "Number" : this._options.AlertSound;
					this.ScheduledAlert(alertSound, this._options.GlobalVolume, true);
					checked
					{
						int alertIndex = this._scheduledAlertTimes.FindIndex((DateTime x) => x.Equals(this._nextScheduledAlert));
						// Unlike sessions, alerts do not wrap: after the last one the next alert
						// becomes MaxValue until the midnight rebuild.
						this._nextScheduledAlert = ((alertIndex < this._scheduledAlertTimes.Count - 1) ? this._scheduledAlertTimes[alertIndex + 1] : DateTime.MaxValue);
					}
					return true;
				}
				if (DateTime.Compare(DateTime.Now, this._nextScheduledAlertWarning) >= 0)
				{
					this._squawkActive = true;
					string warningSound = string.IsNullOrEmpty(this._options.WarningSound) ? "NewsInOne" : this._options.WarningSound;
					this.ScheduledAlert(warningSound, this._options.GlobalVolume, true);
					checked
					{
						// The index is taken from the still-pending alert, so the next warning
						// belongs to the alert after it. For example, with alerts at 10:00 and
						// 11:00 and AlertPreWarning 5, the 09:55 warning fires and the next
						// warning is set to 10:55.
						int alertIndex = this._scheduledAlertTimes.FindIndex((DateTime x) => x.Equals(this._nextScheduledAlert));
						if (alertIndex >= 0 && alertIndex < this._scheduledAlertTimes.Count - 1)
						{
							this._nextScheduledAlertWarning = this._scheduledAlertTimes[alertIndex + 1].AddMinutes(-(double)this._options.AlertPreWarning);
						}
						else
						{
							this._nextScheduledAlertWarning = DateTime.MaxValue;
						}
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

		private void MainFormResizeEnd(object sender, EventArgs e)
		{
			this.ResizeIndicators();
			this.OnSettingsChanged(new MainForm.SettingsChangedEventArgs("Form"));
		}

		/// <summary>
		/// Splits the form width across three indicators. For example, a width of 660 gives (630 /
		/// 3) - 30 = 180. A width of 100 gives 23 - 30 = -7, and the indicators keep their size.
		/// </summary>
		private void ResizeIndicators()
		{
			Size size = base.Size;
			int indicatorWidth = checked(unchecked((size.Width - 30) / 3) - 30);
			if (indicatorWidth > 0)
			{
				foreach (ToolStripIndicator toolStripIndicator in this._indicators)
				{
					toolStripIndicator.ResizeIndicator(indicatorWidth);
				}
			}
		}

		private void TradeSoundsToolStripMenuItemCheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				// Turning trade sounds off zeroes each price row's volume as well, so stale levels
				// do not linger in the display. In both directions the animation queue is cleared
				// under AnimationLock, which it shares with the equalizer code.
				if (!this.TradeSoundsToolStripMenuItem.Checked)
				{
					foreach (MainForm.PriceData priceData in this._priceList)
					{
						priceData.Volume = 0.0;
					}
					lock (AnimationLock)
					{
						this._animationList.Clear();
					}
					this._tradeSoundsEnabled = false;
				}
				else
				{
					lock (AnimationLock)
					{
						this._animationList.Clear();
					}
					this._tradeSoundsEnabled = true;
				}
				this.OnSettingsChanged(new MainForm.SettingsChangedEventArgs(string.Empty));
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		private void AlertsToolStripMenuItemCheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				if (!this.AlertsToolStripMenuItem.Checked)
				{
					// The alert column is shaded with the selection colour while alerts are off.
					// The flag changes only if the grid actually has a ColAlert column.
					if (this.dataGridView1.Columns["ColAlert"] != null)
					{
						DataGridViewColumn alertColumn = this.dataGridView1.Columns["ColAlert"];
						if (alertColumn != null)
						{
							alertColumn.DefaultCellStyle.BackColor = this.dataGridView1.DefaultCellStyle.SelectionBackColor;
						}
						this._alertSoundsEnabled = false;
					}
				}
				else if (this.dataGridView1.Columns["ColAlert"] != null)
				{
					DataGridViewColumn alertColumn = this.dataGridView1.Columns["ColAlert"];
					if (alertColumn != null)
					{
						alertColumn.DefaultCellStyle.BackColor = this.dataGridView1.DefaultCellStyle.BackColor;
					}
					this._alertSoundsEnabled = true;
				}
				this.OnSettingsChanged(new MainForm.SettingsChangedEventArgs(string.Empty));
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		private void VolumeControlToolStripMenuItemCheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.VolumeControlToolStripMenuItem.Checked)
				{
					this._volumeControlEnabled = true;
					this.textBoxVolumeMin.Enabled = true;
					this.textBoxVolumeMid.Enabled = true;
					this.textBoxVolumeMax.Enabled = true;
					this.comboBoxVolumeMode.BackColor = Color.White;
					this.upDownTimeWindow.BackColor = Color.White;
				}
				else
				{
					// The volume inputs are shared with volume alerts, so they are greyed out and
					// the accumulated values cleared only when volume alerts are off too.
					this._volumeControlEnabled = false;
					if (!this._options.EnableVolumeAlerts)
					{
						this.textBoxVolumeMin.Enabled = false;
						this.textBoxVolumeMid.Enabled = false;
						this.textBoxVolumeMax.Enabled = false;
						this.comboBoxVolumeMode.BackColor = Color.Gray;
						this.upDownTimeWindow.BackColor = Color.Gray;
						this.ClearVolumeTradedValues();
					}
				}
				this.OnSettingsChanged(new MainForm.SettingsChangedEventArgs(string.Empty));
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		/// <summary>
		/// Zeroes every running volume total and state counter, so volume tracking starts fresh
		/// when volume features are re-enabled.
		/// </summary>
		private void ClearVolumeTradedValues()
		{
			try
			{
				this._smartVolume = 0.0;
				this._smartVolumeIndex = 0;
				this._volumeAtPrice = 0.0;
				this._volumeAtPriceState = 0;
				this._volumeInTime = 0.0;
				this._volumeInTimeState = 0;
				this._autoVolume = 0.0;
				this._autoVolumeState = 0;
				this._volumeProfileAtPrice = 0.0;
				this._deltaVolumeInTime = 0.0;
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		private void SquawkModeToolStripMenuItemCheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				// Re-checking the item restores the last mode that was not Off. If there was none,
				// it defaults to Both with the inside market enabled. If the mode is already on,
				// nothing changes.
				if (this.SquawkModeToolStripMenuItem.Checked)
				{
					if (this._options.Squawk == SquawkMode.Off)
					{
						if (this._lastSquawkMode != SquawkMode.Off)
						{
							this._options.Squawk = this._lastSquawkMode;
						}
						else
						{
							this._options.Squawk = SquawkMode.Both;
							this._options.InsideMarketEnabled = true;
						}
					}
				}
				else
				{
					// Keeps the mode being switched off so a later re-check can restore it.
					this._lastSquawkMode = this._options.Squawk;
					this._options.Squawk = SquawkMode.Off;
				}
				this.OnSettingsChanged(new MainForm.SettingsChangedEventArgs(string.Empty));
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		private void PriceEntryOnlyToolStripMenuItemCheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				this.NewPriceOnlyEnabled = this.PriceEntryOnlyToolStripMenuItem.Checked;
				this.OnSettingsChanged(new MainForm.SettingsChangedEventArgs(string.Empty));
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		private void VolumeAlertsToolStripMenuItemCheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				this._options.EnableVolumeAlerts = this.VolumeAlertsToolStripMenuItem.Checked;
				if (this._options.EnableVolumeAlerts)
				{
					this.textBoxVolumeMin.Enabled = true;
					this.textBoxVolumeMid.Enabled = true;
					this.textBoxVolumeMax.Enabled = true;
					this.comboBoxVolumeMode.BackColor = Color.White;
					this.upDownTimeWindow.BackColor = Color.White;
				}
				else if (!this._volumeControlEnabled)
				{
					this.textBoxVolumeMin.Enabled = false;
					this.textBoxVolumeMid.Enabled = false;
					this.textBoxVolumeMax.Enabled = false;
					this.comboBoxVolumeMode.BackColor = Color.Gray;
					this.upDownTimeWindow.BackColor = Color.Gray;
					this.ClearVolumeTradedValues();
				}
				// The preview play buttons follow only the volume-alert setting, whatever the
				// volume-control state.
				this.buttonMinPlay.Enabled = VolumeAlertsToolStripMenuItem.Checked;
				buttonMidPlay.Enabled = VolumeAlertsToolStripMenuItem.Checked;
				buttonMaxPlay.Enabled = VolumeAlertsToolStripMenuItem.Checked;
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		private void ToolStripButtonMuteClick(object sender, EventArgs e)
		{
			try
			{
				this.MuteButtonClick();
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		private void ToolStripButtonCenterClick(object sender, EventArgs e)
		{
			try
			{
				this.CenterButtonClick();
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		private void ToolStripButtonRegisterClick(object sender, EventArgs e)
		{
			try
			{
				// Passes the license key as a query value on the registration page. If no browser
				// can be started, the key is copied to the clipboard and shown in a message
				// instead.
				string fileName = "http://www.audio-ticker.example/register/?license=" + _aboutInfo["Key"];
				try
				{
					Process.Start(fileName);
				}
				catch (Exception)
				{
					Clipboard.SetText(_aboutInfo["Key"]);
					// Show the warning message.
					MessageBox.Show("Please visit www.audio-ticker.example/register in your web browser to register DorvoLor." + Environment.NewLine + Environment.NewLine + "Your license key is: " + Environment.NewLine + _aboutInfo["Key"] + Environment.NewLine + "This has been copied to your clipboard (or click the Misc Menu -> License.", "Unable to open web browser to Register", MessageBoxButtons.OK);
				}
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		private void AlwaysOnTopToolStripMenuItemCheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				this.AlwaysOnTop = this.AlwaysOnTopToolStripMenuItem.Checked;
				base.TopMost = this.AlwaysOnTop;
				this.OnSettingsChanged(new MainForm.SettingsChangedEventArgs(string.Empty));
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		private void ToolStripMenuItemHotkeysClick(object sender, EventArgs e)
		{
			try
			{
				using (new HotkeyForm(this, this._hkRegister))
				{
					// Reads the register back from the HotkeyForm type's static HotkeyRegister
					// before the form is disposed at the end of the using block.
					this._hkRegister = HotkeyForm.HotkeyRegister;
				}
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		private void ToolStripMenuItemOptionsClick(object sender, EventArgs e)
		{
			try
			{
				OptionsForm optionsForm = new OptionsForm(this._options)
				{
					Size = new Size(800, 440)
				};
				// Edits reach PropertyChangedHandler while the modal dialog is open.
				// InitializeOptions then reapplies the full option set once the dialog has closed.
				optionsForm.PropertyEventHandler += this.PropertyChangedHandler;
				optionsForm.StartPosition = FormStartPosition.CenterParent;
				optionsForm.ShowDialog(this);
				optionsForm.Dispose();
				this.InitializeOptions();
				this.OnSettingsChanged(new MainForm.SettingsChangedEventArgs("Options"));
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		/// <summary>
		/// Reacts to one edited option in the options grid, chosen by its trimmed label. Empty
		/// values and unlabeled items are ignored.
		/// </summary>
		private void PropertyChangedHandler(object sender, PropertyValueChangedEventArgs e)
		{
			try
			{
				string newValue = e.ChangedItem.Value.ToString();
				if (string.IsNullOrEmpty(newValue))
				{
					return;
				}
				if (e.ChangedItem.Label == null)
				{
					return;
				}
				string label = e.ChangedItem.Label.Trim();
				// An External sound mode needs a named device other than the built-in synth, so
				// that combination is logged and ignored.
				if (newValue.Equals("External") && (this._options.SoundDevice.ToLower().Equals("dorvolor midisynth") || string.IsNullOrEmpty(this._options.SoundDevice)))
				{
					Logger.AddLog(LogEntryType.Debug, "External sound device selected but no device entered.");
					return;
				}
				switch (label)
				{
					case "Device Name":
						if (!newValue.ToLower().Equals("dorvolor midisynth") && this._options.SoundMode == Soundfont.External)
						{
							// The name must exactly match an installed MIDI output device.
							// Otherwise the valid names are logged and audio is left unchanged.
							if (OutputDevice.InstalledDevices.FirstOrDefault((OutputDevice x) => x.Name.Equals(newValue)) != null)
							{
								this.InitializeAudio();
								Logger.AddLog(LogEntryType.Info, "Sound device change attempt to: " + newValue);
							}
							else
							{
								string deviceList = OutputDevice.InstalledDevices.Aggregate("", (string current, OutputDevice item) => current + item.Name + ", ");
								Logger.AddLog(LogEntryType.Error, string.Format("Invalid device change attempt to: {0}. Valid devices:  {1}", newValue, deviceList));
							}
						}
						else if (newValue.ToLower().Contains("stream:"))
						{
							Logger.AddLog(LogEntryType.Error, "Create stream: " + newValue);
							this.CreateStream();
						}
						break;
					case "Sound Mode":
						this.InitializeAudio();
						break;
					case "Soundfont Path":
						if (this._options.SoundMode == Soundfont.Custom)
						{
							this._soundOutputDevice.ChangeSoundFont(newValue);
							this.InitializeSoundEffectOptions(this._soundOutputDevice.GetSoundfontPresets());
							Logger.AddLog(LogEntryType.Debug, "Soundfont path change attempt to: " + newValue);
						}
						break;
					case "Emini Prices":
						// The Emini bid and ask sounds and pitch are preset only when the box is
						// ticked, under the built-in soundfont on a pro license.
						if (this._options.SoundMode == Soundfont.DorvoLor && this._options.IsPro && (bool)e.ChangedItem.Value)
						{
							this.comboBoxBidSound.SelectedValue = "Emini Bid Price";
							this.comboBoxAskSound.SelectedValue = "Emini Ask Price";
							this.checkBoxBidAskPitch.Checked = true;
						}
						break;
					case "Global Volume Level":
						// Kept within the slider's 1 to 127, so the rescale below never goes through 0.
						this._options.GlobalVolume = Math.Max(this.trackBarGlobalVol.Minimum, Math.Min(this.trackBarGlobalVol.Maximum, this._options.GlobalVolume));
						this.trackBarGlobalVol.Value = this._options.GlobalVolume;
						// The old value is passed on so the volume settings can be rescaled from
						// the previous global level.
						this.UpdateVolumeSettingsGlobalChanged(Convert.ToDouble(e.OldValue));
						break;
					case "Squawk Mode":
						// Setting Checked raises the menu item's CheckStateChanged when the value
						// changes. That handler may overwrite _lastSquawkMode, so the assignment
						// after it must stay second.
						this.SquawkModeToolStripMenuItem.Checked = (SquawkMode)e.ChangedItem.Value != SquawkMode.Off;
						this._lastSquawkMode = (SquawkMode)e.ChangedItem.Value;
						break;
					case "Minimum Multiplier":
					case "Middle Multiplier":
					case "Maximum Multiplier":
						this.UpdateVpRelativeThresholds();
						break;
					case "Volume Alert Sound 1":
					case "Volume Alert Sound 2":
					case "Hit Alert Sound":
					case "Price Alert Sound":
					case "Bid Alert Sound":
					case "Alert Sound":
					case "Warning Sound":
					case "Above Ask Sound":
					case "Below Bid Sound":
					case "Center Alert Sound":
					case "BelowMinVolMale":
					case "BelowMinVolume":
					case "MinVolumeMale":
					case "MinVolume":
					case "MidVolumeMale":
					case "MidVolume":
					case "MaxVolumeMale":
					case "MaxVolume":
					case "BuyBelowMinSizeMale":
					case "BuyBelowMinSize":
					case "BuyMinSizeMale":
					case "BuyMinSize":
					case "BuyMidSizeMale":
					case "BuyMidSize":
					case "BuyMaxSizeMale":
					case "BuyMaxSize":
					case "SellBelowMinSizeMale":
					case "SellBelowMinSize":
					case "SellMinSizeMale":
					case "SellMinSize":
					case "SellMidSizeMale":
					case "SellMidSize":
					case "SellMaxSizeMale":
					case "SellMaxSize":
					case "PriceAnnouncePrefix":
						// A sound name must match an entry in the alert sound list or pass
						// IsAlert. Otherwise the user is told and the property is set back to its
						// old value on the grid's selected object.
						if (!this.comboBoxAlertSound.Items.Contains(e.ChangedItem.Value) && !IsAlert(newValue))
						{
							MessageBox.Show(string.Format("No matching sound effect for: {0} as {1}. Make sure sound effect is identical to an option in the 'Alert Sound' drop down list (removing '**' where relevant)", newValue, label));
							OptionsForm optionsForm = (OptionsForm)sender;
							e.ChangedItem.PropertyDescriptor.SetValue(optionsForm.propertyGridOptions.SelectedObject, e.OldValue);
						}
						break;
				}
				string parentLabel = e.ChangedItem.Parent.ToString();
				// Editing an auto-volume setting while in volume-at-price mode with trade sounds
				// off resets the analysis series so it rebuilds with the current volume mode.
				if (parentLabel.Trim() == "Auto Volume Settings" && !this._options.AutoVolumeSettings.EnableTradeSounds && this._options.AutoVolumeSettings.VolumeAlertMode == VolumeAlertMode.VolumeAtPrice)
				{
					this._volumeAnalysisSeries.Reset();
					this._volumeAnalysisSeries.Mode = this._options.VolumeMode;
				}
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		/// <summary>
		/// Parses SoundDevice as "stream:host[:port]" by splitting on ':'. For example,
		/// "stream:studio:9000" gives host "studio" and port 9000, while "stream:studio" keeps the
		/// default port 8080. A host that equals the last successfully created stream is skipped,
		/// and _lastStream is updated only when CreateStream succeeds.
		/// </summary>
		private void CreateStream()
		{
			try
			{
				if (this._options.SoundDevice.Contains("stream"))
				{
					string[] parts = this._options.SoundDevice.Split(new char[]
					{
						':'
					});
					string host = parts[1];
					int port = 8080;
					checked
					{
						if (parts.Length == 3)
						{
							port = int.Parse(parts[2]);
						}
						if (!host.Equals(this._lastStream) && this._soundOutputDevice.CreateStream(host, port))
						{
							this._lastStream = host;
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
		/// The view is always cleared. It is rebuilt under the profile's VpLock only when the
		/// profile graphic or its text is enabled.
		/// </summary>
		internal void InitializeVolumeProfile()
		{
			try
			{
				this.ClearVolumeProfileView();
				if (this._options.VolumeProfileEnabled || this._options.VolumeProfileTextEnabled)
				{
					lock (this._volumeProfile.VpLock)
					{
						this.UpdateVolumeProfile();
					}
				}
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}

		/// <summary>
		/// Reapplies the whole option set: license features, grid colours and sizes, equalizer,
		/// audio, session and alert schedules, and volume settings.
		/// </summary>
		private void InitializeOptions()
		{
			try
			{
				if (this._licensingComplete)
				{
					this.SetLicenseFeatures();
				}
				this.dataGridView1.BackgroundColor = this._options.BackgroundColor;
				this.dataGridView1.DefaultCellStyle.BackColor = this._options.BackgroundColor;
				this.dataGridView1.DefaultCellStyle.ForeColor = this._options.PriceColor;
				this.dataGridView1.DefaultCellStyle.SelectionBackColor = this._options.PriceTradedBackgroundColor;
				this.dataGridView1.DefaultCellStyle.SelectionForeColor = this._options.PriceTradedTextColor;
				// A new font is built on every call from the configured text size.
				Font font = new Font("Arial", (float)this._options.TextSize, FontStyle.Bold);
				this.dataGridView1.DefaultCellStyle.Font = font;
				this.dataGridView1.RowTemplate.Height = this._options.RowHeight;
				// RowTemplate only affects rows added later, so each existing row's price cell and
				// height are updated here.
				int rowIndex = 0;
				checked
				{
					int count = this.dataGridView1.Rows.Count;
					while (rowIndex < count)
					{
						this.dataGridView1.Rows[rowIndex].Cells["ColPrice"].Style.BackColor = this._options.BackgroundColor;
						this.dataGridView1.Rows[rowIndex].Cells["ColPrice"].Style.ForeColor = this._options.PriceColor;
						this.dataGridView1.Rows[rowIndex].Height = this._options.RowHeight;
						rowIndex++;
					}
					this.dataGridView1.Refresh();
					this.InitializeEqualizerMode();
					// The volume profile and equalizer timer are touched only once prices are
					// loaded. With no prices, the timer keeps its current state.
					if (this._priceList != null && this._priceList.Count > 0)
					{
						this.InitializeVolumeProfile();
						if (!this._options.EqualizerEnabled)
						{
							lock (AnimationLock)
							{
								this._animationList.Clear();
							}
							this.timerEqualizer.Enabled = false;
						}
						else
						{
							this.timerEqualizer.Enabled = true;
						}
					}
					this.AdvancedAudioConfiguration();
					// Session times are rebuilt into _sessionTimes and _nextSession, which
					// SessionMonitor reads.
					this.InitializeScheduledAlerts(this._options.SessionTimes, ref this._sessionTimes, ref this._nextSession);
					this.InitializeAlertTimes();
					this.SetVolumeSettings();
					this._volumeAnalysisSeries.Lookback = this._options.VolumeAnalysisLookback;
					// Above-offer and below-bid trade sounds play only when a sound name is
					// configured.
					this._aboveOfferSound = !string.IsNullOrEmpty(this._options.AboveOfferTradeSound);
					this._belowBidSound = !string.IsNullOrEmpty(this._options.BelowBidTradeSound);
				}
			}
			catch (Exception ex)
			{
				Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
			}
		}
	}
}
