/*
 * Performs the user's jobs on a window opened as the indicator opens it: settings profiles,
 * options, hotkeys, the wizard, help, price and size alerts, toolbar and menu toggles, mono and
 * stereo, and a WM_HOTKEY message. Helpers at the end click buttons found by their text, walk
 * property-grid items, and raise a control's protected On handlers by reflection. Sound is judged
 * by the MidiLines text written after a mark taken just before each trade. Tests that depend on
 * the stored profiles call FreshSettings first, because settings.xml is shared with the program
 * and with other tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DorvoLor.Lib;
using DorvoLor.Wrapper;
using Midi;
using Control = System.Windows.Forms.Control;
using Xunit;

namespace DorvoLor.Tests
{
    /// <summary>
    /// The jobs a user does in the window, each through the window's own controls, on a window
    /// the host builds as the indicator does.
    /// </summary>
    public class WindowJobsTests
    {
        /// <summary>
        /// The program's own settings file in the user's Personal folder; tests delete, rewrite and
        /// read it directly.
        /// </summary>
        private static readonly string SettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DorvoLor", "settings.xml");

        [Fact]
        public void SettingsProfilesAreSavedAsSavedChosenDeletedAndOpened()
        {
            // Runs before Ui.Run, so the window loads profiles seeded from the default.
            FreshSettings();
            Ui.Run(() =>
            {
                var host = Open();
                var form = host.Instance;
                var combo = Ui.Field<ComboBox>(form, "comboBoxSettings");

                SaveAs(form, "Scalp");
                // Save As makes the new profile the selected one.
                Assert.Equal("Scalp", combo.SelectedItem);
                Ui.Field<NumericUpDown>(form, "upDownDurationMain").Value = 200;
                Ui.Field<Button>(form, "buttonSave").PerformClick();
                // Saved reads the stored settings, so this proves Save wrote 200 into the Scalp
                // profile.
                Assert.Equal(200, Saved().SettingsList.Single(x => x.SettingsName == "Scalp").NoteDuration);

                // Choosing a profile applies it.
                combo.SelectedItem = "Workspace";
                // 50 is Workspace's note duration in the default settings; selecting each profile
                // applies its own value.
                Assert.Equal(50, form.NoteDuration);
                combo.SelectedItem = "Scalp";
                Assert.Equal(200, form.NoteDuration);

                Ui.Field<Button>(form, "buttonDelete").PerformClick();
                Assert.DoesNotContain(Saved().SettingsList, x => x.SettingsName == "Scalp");
                // Deleting the current profile falls back to Workspace.
                Assert.Equal("Workspace", combo.SelectedItem);

                // Open... imports the profiles of another settings file.
                var file = Path.Combine(Path.GetTempPath(), "imported-settings.xml");
                // A copy whose Workspace profile is renamed, so the import brings in a name not
                // already present.
                File.WriteAllText(file, File.ReadAllText(SettingsFile).Replace("\"Workspace\"", "\"Imported\""));
                var dialog = Ui.Field<OpenFileDialog>(form, "openFileDialogSettings");
                dialog.FileName = file;
                // Registered before the click, because the click blocks in the dialog until its
                // Open button is clicked.
                Ui.OnForm(dialog.Title, d => Click(d, "Open"));
                Ui.Field<Button>(form, "button2").PerformClick();
                combo.SelectedItem = "Imported";
                Assert.Equal("Imported", form.SettingsName);
                HostTests.Close(host);
            });
        }

        [Fact]
        public void AnOptionsChangeOfGlobalVolumeMovesTheTrackbarAndIsKeptInTheSettings()
        {
            Ui.Run(() =>
            {
                var host = Open();
                var form = host.Instance;
                var changes = new List<string>();
                host.PSSettingsChanged += (sender, e) => changes.Add(e.SettingName);
                // The expected level keeps its share of the global volume: for example, a level of
                // 40 at a global volume of 80 should become 45 at 90.
                var level = form.Options.TimeSalesVolumeSettings.MaximumSoundLevelAdj * 90 / form.Options.GlobalVolume;
                Ui.OnForm("Options", options =>
                {
                    // As the grid does when the value is typed in: 0 first, below the slider's
                    // range, then 90.
                    var grid = Ui.Field<PropertyGrid>(options, "propertyGridOptions");
                    var item = Find(grid.SelectedGridItem, "Global Volume Level");
                    foreach (var value in new[] { 0, 90 })
                    {
                        var old = item.PropertyDescriptor.GetValue(grid.SelectedObject);
                        item.PropertyDescriptor.SetValue(grid.SelectedObject, value);
                        // Setting through the descriptor does not go through the grid, so
                        // OnPropertyValueChanged is called with the old value, as the grid would
                        // call it.
                        typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(item, old) });
                    }
                    // Closing the Options form lets the menu click below return.
                    options.Close();
                });

                Ui.Field<ToolStripMenuItem>(form, "optionsToolStripMenuItem").PerformClick();

                Assert.Equal(90, Ui.Field<TrackBar>(form, "trackBarGlobalVol").Value);
                Assert.Contains("Options", changes);
                Assert.Equal(90, host.Settings.Options.GlobalVolume);
                // The stored levels keep their share of the global volume.
                Assert.Equal(level, host.Settings.Options.TimeSalesVolumeSettings.MaximumSoundLevelAdj, 6);
                HostTests.Close(host);
            });
        }

        [Fact]
        public void AVolumeModeLoadedWithAGlobalVolumeOfZeroStillKeepsItsEdits()
        {
            Ui.Run(() =>
            {
                var settings = new Host.DorvoLorSettings();
                // Set before the window is opened, so the window loads with a global volume of
                // zero.
                settings.Options.GlobalVolume = 0;
                var host = Open(settings);
                var form = host.Instance;
                var box = Ui.Field<TextBox>(form, "textBoxVolumeMin");

                box.Text = "150";
                // The text takes effect only on validation, raised here as leaving the box would
                // raise it.
                Raise(box, "OnValidated", EventArgs.Empty);

                Assert.Equal(150, form.MinVol);
                HostTests.Close(host);
            });
        }

        [Fact]
        public void TheHotkeysDialogTakesAKeyCombinationAndSaysThatRegisterHotKeyRefusedIt()
        {
            Ui.Run(() =>
            {
                var host = Open();
                var form = host.Instance;
                var texts = new List<string>();
                Ui.OnForm("Hotkey Configuration", dialog =>
                {
                    // Keys.Menu is the Alt key, so this is Ctrl+Alt+M.
                    var combination = new[] { Keys.ControlKey, Keys.Menu, Keys.M };
                    // The last time round only the modifiers Ctrl and Shift are pressed.
                    foreach (var (action, keys) in new[] { ("HotkeyLocalMute", combination), ("HotkeyGlobalMute", combination), ("HotkeyLocalMute", new[] { Keys.ControlKey, Keys.ShiftKey }) })
                    {
                        var box = Ui.Field<TextBox>(dialog.Controls.OfType<HotkeyUserControl>().Single(x => x.HotkeyAction == action), "HKInputTextBox");
                        // Enter, then each key down in order and up in reverse, as a real press of
                        // the combination would arrive.
                        Raise(box, "OnEnter", EventArgs.Empty);
                        foreach (var key in keys)
                        {
                            Raise(box, "OnKeyDown", new KeyEventArgs(key));
                        }
                        foreach (var key in keys.Reverse())
                        {
                            Raise(box, "OnKeyUp", new KeyEventArgs(key));
                            // Read right after M is released, while Ctrl and Alt are still held.
                            if (key == Keys.M) texts.Add(box.Text);
                        }
                        // Five texts in all: two for each Ctrl+Alt+M run, and one for the
                        // modifiers-only run, which has no M.
                        texts.Add(box.Text);
                    }
                    dialog.Close();
                });

                // toolStripMenuItem1 opens the Hotkey Configuration dialog handled above.
                Ui.Field<ToolStripMenuItem>(form, "toolStripMenuItem1").PerformClick();

                // While keys are still held the sequence stays shown. Under Mono user32's
                // RegisterHotKey is missing, so neither kind registers or is saved.
                Assert.Equal(new[] { "Ctrl+Alt+M", "Hotkey failed: Ctrl+Alt+M", "Ctrl+Alt+M", "Failed to register: Ctrl+Alt+M", "No hotkey deteected" }, texts);
                Assert.Empty(form.LocalHotkeys);
                // The failed global hotkey never reaches the stored settings.
                Assert.DoesNotContain(Saved().GlobalHotkeys, x => x.Name == "HotkeyGlobalMute" && x.Sequence == "Ctrl+Alt+M");
                HostTests.Close(host);
            });
        }

        [Fact]
        public void TheWizardsCancelRestoresTheEarlierOptionsAndFinishKeepsTheAnswers()
        {
            Ui.Run(() =>
            {
                var host = Open();
                var form = host.Instance;
                // Kept so the test can check that Cancel puts it back.
                var squawk = form.Options.Squawk;
                // Opens the wizard, answers the first squawk question with the given button, goes
                // on and refuses trade sounds; the window shows that answer while the wizard is
                // still open.
                Func<string, Wizard> answer = button =>
                {
                    Ui.Field<ToolStripMenuItem>(form, "wizardToolStripMenuItem").PerformClick();
                    var wizard = Application.OpenForms.OfType<Wizard>().Single();
                    Ui.Field<Button>(wizard, button).PerformClick();
                    Ui.Field<Button>(wizard, "buttonNext").PerformClick();
                    Ui.Field<Button>(wizard, "buttonTradeSoundsNo").PerformClick();
                    Assert.False(form.TradeSoundsEnabled);
                    return wizard;
                };

                // Cancel undoes both the squawk answer and the trade-sound answer.
                Ui.Field<Button>(answer("buttonSquawkYes"), "buttonCancel").PerformClick();
                Assert.Equal(squawk, form.Options.Squawk);
                Assert.True(form.TradeSoundsEnabled);

                // Finish keeps the refused trade sounds.
                Ui.Field<Button>(answer("buttonSquawkNo"), "buttonFinish").PerformClick();
                Assert.False(form.TradeSoundsEnabled);
                // On close the window re-applies its controls.
                Assert.False(Ui.Field<ToolStripMenuItem>(form, "TradeSoundsToolStripMenuItem").Checked);
                HostTests.Close(host);
            });
        }

        [Fact]
        public void TheWizardsTwoSquawkQuestionsGiveTheModeOfTheirAnswers()
        {
            Ui.Run(() =>
            {
                var host = Open();
                Ui.Field<ToolStripMenuItem>(host.Instance, "wizardToolStripMenuItem").PerformClick();
                var wizard = Application.OpenForms.OfType<Wizard>().Single();
                var steps = new List<string>();
                // The first No only sets a starting point, and its step is skipped; then Inside
                // Yes gives InsideMarket, Inside No gives Off, Yes gives Price, and Inside Yes
                // twice gives Both.
                foreach (var button in new[] { "buttonSquawkNo", "buttonSquawkInsideYes", "buttonSquawkInsideNo", "buttonSquawkYes", "buttonSquawkInsideYes", "buttonSquawkInsideYes" })
                {
                    Ui.Field<Button>(wizard, button).PerformClick();
                    // Each step records the mode, adding " voiced" when groupBoxLoud is enabled.
                    steps.Add(wizard.NewSettings.Options.Squawk + (Ui.Field<GroupBox>(wizard, "groupBoxLoud").Enabled ? " voiced" : ""));
                }

                // Inside No takes back Inside Yes, and a second Inside Yes keeps prices spoken.
                Assert.Equal(new[] { "InsideMarket voiced", "Off", "Price voiced", "Both voiced", "Both voiced" }, steps.Skip(1));
                // Cancel, so the wizard does not stay open or keep its answers.
                Ui.Field<Button>(wizard, "buttonCancel").PerformClick();
                HostTests.Close(host);
            });
        }

        [Fact]
        public void HelpOpensOnThePageOfTheActiveTab()
        {
            Ui.Run(() =>
            {
                var host = Open();
                var form = host.Instance;
                var pages = new List<int>();
                foreach (var tab in new[] { 0, 1 })
                {
                    Ui.Field<TabControl>(form, "tabControlMain").SelectedIndex = tab;
                    // OnForm runs its action once and then disposes its timer, so it is registered
                    // again for each tab.
                    Ui.OnForm("DorvoLor Help", help =>
                    {
                        pages.Add(Ui.Field<TabControl>(help, "tabControlHelp").SelectedIndex);
                        help.Close();
                    });
                    Ui.Field<ToolStripButton>(form, "toolStripButton2").PerformClick();
                }

                Assert.Equal(new[] { 0, 1 }, pages);
                HostTests.Close(host);
            });
        }

        [Fact]
        public void ATickedPriceAlertSoundsOnEachTradeThereUntilAcknowledged()
        {
            using (var midi = new MidiLines())
            {
                Ui.Run(() =>
                {
                    var host = Open();
                    var form = host.Instance;
                    // 4501 is four 0.25 ticks above the 4500 the window was opened with.
                    var alertCell = AlertCell(form, 4501);
                    // A click on the alert cell's check box adds the price to AlertsList.
                    Click(alertCell);
                    Assert.Equal(new[] { 4501.0 }, form.AlertsList);

                    var alerts = Ui.Field<Channel>(form, "_noteChanAlerts");
                    // Two trades at the alert price each sound on the alert channel, so the alert
                    // does not clear itself after one note.
                    Assert.True(Trade(host, midi, 4501, alerts));
                    Assert.True(Trade(host, midi, 4501, alerts));
                    // The Ack Alert hotkeys call this; then the trade sound plays instead.
                    form.AcknowledgeAlerts();
                    // Only text after the acknowledgement is searched for an alert note.
                    var mark = midi.Text.Length;
                    Assert.True(Trade(host, midi, 4501, Ui.Field<Channel>(form, "_noteChanAsk")));
                    Assert.DoesNotContain(MidiLines.NoteOn(alerts), midi.Text.Substring(mark));

                    // A second click takes the alert off again.
                    Click(alertCell);
                    Assert.Empty(form.AlertsList);
                    HostTests.Close(host);
                });
            }
        }

        [Fact]
        public void ALargeTradeAtTheOfferQueuesTheSizeAlertOfTheOffer()
        {
            Ui.Run(() =>
            {
                var settings = new Host.DorvoLorSettings();
                settings.Options.TimeSalesVolumeSettings.VolumeAlertMode = VolumeAlertMode.FullSpeech;
                var host = Open(settings);
                var form = host.Instance;
                HostTests.WaitForSound(host);

                // Messages are not pumped, so the squawk timer leaves the queued alert in place. The
                // queue is read under the lock the worker fills it under.
                host.UpdateL1Data(4500, 1200, 4499.75, 4500);
                var queue = Ui.Field<System.Collections.IEnumerable>(form, "_volumeAlertList");
                Func<object> first = () =>
                {
                    // FirstOrDefault gives null while the queue is empty, which the spin below
                    // waits on.
                    lock (Ui.Field<object>(form, "_volumeAlertLock")) return queue.Cast<object>().FirstOrDefault();
                };
                // SpinUntil, unlike PumpUntil, dispatches no messages while it waits.
                Assert.True(SpinWait.SpinUntil(() => first() != null, 5000));

                var alert = first();
                // The queued entry's type is read through its Current property by reflection.
                Assert.Equal(MainForm.VolumeAlert.MaximumSizeAtOffer, alert.GetType().GetProperty("Current").GetValue(alert));
                HostTests.Close(host);
            });
        }

        [Fact]
        public void AFirstRunMakesTheSettingsFolderAndSeedsTheSettingsFromTheDefault()
        {
            var folder = Path.GetDirectoryName(SettingsFile);
            var kept = folder + ".kept";
            // Created first, so the Move has a folder to move even when none existed.
            Directory.CreateDirectory(folder);
            // The real folder is set aside under .kept, so the call below finds no folder.
            Directory.Move(folder, kept);
            try
            {
                // Called with no window open: the first-run path runs from the static handler
                // alone.
                var settings = SettingsHandler.GetDorvoLorSavedXmlSettings();

                Assert.Contains(settings.SettingsList, x => x.SettingsName == "Workspace");
                Assert.True(File.Exists(SettingsFile));
            }
            finally
            {
                // Removes the folder the first run made and puts the kept one back, even when an
                // assertion failed.
                Directory.Delete(folder, true);
                Directory.Move(kept, folder);
            }
        }

        [Fact]
        public void ClearProfileResetsTheVolumeProfile()
        {
            Ui.Run(() =>
            {
                var host = Open();
                var form = host.Instance;
                var profile = Ui.Field<MainForm.VolumeProfileList>(form, "_volumeProfile");
                host.UpdateL1Data(4500.5, 10, 4500.25, 4500.5);
                // The trade reaches the profile later, so the test spins until the profile holds
                // an entry.
                Assert.True(SpinWait.SpinUntil(() => profile.VP.Count > 0, 5000));

                Ui.Field<ToolStripMenuItem>(form, "clearProfileToolStripMenuItem").PerformClick();

                Assert.Empty(profile.VP);
                HostTests.Close(host);
            });
        }

        [Fact]
        public void TheToolbarAndSoundMenuTogglesDoWhatTheirHandlersSayWithinTheLicence()
        {
            using (var midi = new MidiLines())
            {
                Ui.Run(() =>
                {
                    // Pitch by bid and ask is turned on, so trades at the ask sound at a pitch set
                    // by their price.
                    var host = Open(new Host.DorvoLorSettings { BidAskPitchEnabled = true });
                    var form = host.Instance;
                    Func<string, ToolStripItem> item = name => Ui.Field<ToolStripItem>(form, name);
                    var ask = Ui.Field<Channel>(form, "_noteChanAsk");

                    // Two ticks up sounds D4; after Center the same price is the middle again.
                    Assert.True(Trade(host, midi, 4500.5, ask, Pitch.D4));
                    // Center makes the last traded price the middle of the pitch range.
                    item("toolStripButtonCenter").PerformClick();
                    Assert.True(Trade(host, midi, 4500.5, ask, Pitch.C4));

                    var mark = midi.Text.Length;
                    item("toolStripButton1").PerformClick();
                    Assert.True(Ui.Field<bool>(form, "_silence"));
                    // Silencing sends control change 7B, all notes off, with value 0 on the ask
                    // channel, whose status byte is B0 plus the channel: channel 2 would show "
                    // channel 2: B2 7B 00".
                    Assert.Contains(string.Format(" channel {0}: {1:X2} 7B 00", (int)ask, 0xB0 | (int)ask % 16), midi.Text.Substring(mark));
                    item("toolStripButton1").PerformClick();
                    Assert.False(Ui.Field<bool>(form, "_silence"));

                    var squawk = form.Options.Squawk;
                    // Each item is clicked once, so each setting flips from its starting state.
                    foreach (var name in new[] { "TradeSoundsToolStripMenuItem", "AlertsToolStripMenuItem", "VolumeAlertsToolStripMenuItem", "VolumeControlToolStripMenuItem", "SquawkModeToolStripMenuItem", "PriceEntryOnlyToolStripMenuItem", "AlwaysOnTopToolStripMenuItem" })
                    {
                        item(name).PerformClick();
                    }

                    var grid = Ui.Field<DataGridView>(form, "dataGridView1");
                    // Trade sounds, alerts, volume alerts and volume control end off, and the
                    // min-volume controls end disabled; price entry only and always on top end on.
                    Assert.Equal(new[] { false, false, false, false, false, true, true },
                        new[] { form.TradeSoundsEnabled, form.AlertSoundsEnabled, form.Options.EnableVolumeAlerts, form.VolumeControlEnabled,
                            Ui.Field<Button>(form, "buttonMinPlay").Enabled || Ui.Field<TextBox>(form, "textBoxVolumeMin").Enabled, form.NewPriceOnlyEnabled, form.TopMost });
                    Assert.Equal(grid.DefaultCellStyle.SelectionBackColor, grid.Columns["ColAlert"].DefaultCellStyle.BackColor);
                    Assert.NotEqual(squawk, form.Options.Squawk);

                    // The refused licence takes back the features it reserves.
                    Ui.PumpUntil(() => Ui.Field<bool>(form, "_licensingComplete"));
                    Assert.Equal(SquawkMode.Off, form.Options.Squawk);
                    Assert.DoesNotContain(new[] { "SquawkModeToolStripMenuItem", "PriceEntryOnlyToolStripMenuItem", "VolumeControlToolStripMenuItem", "VolumeAlertsToolStripMenuItem" }, x => item(x).Enabled);
                    host.Close();
                });
            }
        }

        [Fact]
        public void SaveAsRefusesANameAlreadyUsed()
        {
            FreshSettings();
            Ui.Run(() =>
            {
                var host = Open();
                // Boxes shown before Save As are counted, so only new ones are searched.
                var shown = Ui.MessageBoxes.Count;

                SaveAs(host.Instance, "Workspace");

                Assert.Contains("Name is already used. Please enter a different name.", Ui.MessageBoxes.Skip(shown));
                // Still one Workspace: the refused name was not saved a second time.
                Assert.Single(Saved().SettingsList, x => x.SettingsName == "Workspace");
                HostTests.Close(host);
            });
        }

        [Fact]
        public void SaveAndDeleteAreNotOfferedForWorkspace()
        {
            FreshSettings();
            Ui.Run(() =>
            {
                var host = Open();
                var form = host.Instance;
                var combo = Ui.Field<ComboBox>(form, "comboBoxSettings");
                Func<bool[]> offered = () => new[] { Ui.Field<Button>(form, "buttonSave").Enabled, Ui.Field<Button>(form, "buttonDelete").Enabled };

                // With Workspace selected at first, neither Save nor Delete is enabled.
                Assert.Equal(new[] { false, false }, offered());
                SaveAs(form, "Swing");
                Assert.Equal(new[] { true, true }, offered());
                combo.SelectedItem = "Workspace";
                Assert.Equal(new[] { false, false }, offered());
                HostTests.Close(host);
            });
        }

        [Fact]
        public void TickingMonoTurnsStereoOffAndPansToTheLeftAndTickingStereoTurnsItBack()
        {
            using (var midi = new MidiLines())
            {
                Ui.Run(() =>
                {
                    var host = Open();
                    var form = host.Instance;
                    Func<bool[]> stereo = () => new[] { form.StereoSelected, form.MonoSelected, Ui.Field<ComboBox>(form, "comboBoxLeftSpeaker").Enabled, Ui.Field<ComboBox>(form, "comboBoxRightSpeaker").Enabled };
                    // Cast to int for the channel number in the expected MIDI text.
                    var ask = (int)Ui.Field<Channel>(form, "_noteChanAsk");
                    var mark = midi.Text.Length;

                    // OnClick is raised directly, as a user's click on the check box would raise
                    // it.
                    Raise(Ui.Field<CheckBox>(form, "checkBoxMono"), "OnClick", EventArgs.Empty);
                    Assert.Equal(new[] { false, true, false, false }, stereo());
                    // Mono starts on the left: the ask channel is panned hard left (0).
                    Assert.Contains(string.Format(" channel {0}: {1:X2} 0A 00", ask, 0xB0 | ask % 16), midi.Text.Substring(mark));

                    Raise(Ui.Field<CheckBox>(form, "checkBoxStereo"), "OnClick", EventArgs.Empty);
                    Assert.Equal(new[] { true, false, true, true }, stereo());
                    HostTests.Close(host);
                });
            }
        }

        [Fact]
        public void AHotkeyIdArrivingAsWmHotkeyRunsTheActionOfItsHotkey()
        {
            Ui.Run(() =>
            {
                var host = Open();
                var form = host.Instance;
                // As HotkeyForm keeps a local hotkey once Windows has registered it.
                var hotkey = new GlobalHotkey("Ctrl+Alt+M", form.Handle, "HotkeyLocalMute");
                // Added under its ID, so WndProc can find it by the ID a WM_HOTKEY carries.
                Ui.Field<Dictionary<int, GlobalHotkey>>(form, "_hkRegister").Add(hotkey.ID, hotkey);

                // 786 is 0x0312, WM_HOTKEY, and wParam carries the hotkey's ID.
                typeof(MainForm).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { System.Windows.Forms.Message.Create(form.Handle, 786, (IntPtr)hotkey.ID, IntPtr.Zero) });

                // The local mute action sets _silence.
                Assert.True(Ui.Field<bool>(form, "_silence"));
                HostTests.Close(host);
            });
        }

        /// <summary>
        /// The window as DorvoLor_V5.OnStartUp builds and shows it.
        /// </summary>
        private static Host Open(Host.DorvoLorSettings settings = null)
        {
            var host = new Host();
            // A tick size of 0.25, a first price of 4500 and the instrument name the tests expect;
            // a null settings argument gets fresh defaults.
            host.Initialize(0.25, 4500, "ES 12-25", settings ?? new Host.DorvoLorSettings());
            host.Show();
            return host;
        }

        /// <summary>
        /// settings.xml as a first run finds it: made again from the default.
        /// </summary>
        private static void FreshSettings()
        {
            // File.Delete does nothing when the file is absent, and the cached settings are
            // replaced so no stale copy stays in memory.
            File.Delete(SettingsFile);
            SettingsHandler.XmlSettings = new SettingsHandler.DorvoLorSettingsClass();
        }

        private static SettingsHandler.DorvoLorSettingsClass Saved()
        {
            return SettingsHandler.GetDorvoLorSavedXmlSettings();
        }

        /// <summary>
        /// Clicks Save As on the Config tab and enters name in its prompt.
        /// </summary>
        private static void SaveAs(MainForm form, string name)
        {
            // Index 1 is the Config tab, where the Save As button sits.
            Ui.Field<TabControl>(form, "tabControlMain").SelectedIndex = 1;
            // Registered before the click, which blocks while the prompt is open.
            Ui.OnForm("Save As", prompt =>
            {
                prompt.Controls.OfType<TextBox>().Single().Text = name;
                Click(prompt, "Ok");
            });
            Ui.Field<Button>(form, "buttonSaveAs").PerformClick();
        }

        private static void Click(Control parent, string text)
        {
            var all = new List<Control> { parent };
            // Breadth-first: children are appended while the loop runs and all.Count is checked on
            // each pass, so every nested control is reached.
            for (var i = 0; i < all.Count; i++)
            {
                all.AddRange(all[i].Controls.Cast<Control>());
            }

            // First throws when no button has that text.
            all.OfType<Button>().First(x => x.Text == text).PerformClick();
        }

        private static GridItem Find(GridItem item, string label)
        {
            // Climbs to the root, since the selected item can be anywhere in the tree.
            while (item.Parent != null)
            {
                item = item.Parent;
            }

            var all = new List<GridItem> { item };
            for (var i = 0; i < all.Count; i++)
            {
                all.AddRange(all[i].GridItems.Cast<GridItem>());
            }

            return all.First(x => x.Label == label);
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // The method is matched by e's exact runtime type, so a KeyEventArgs picks
            // OnKeyDown(KeyEventArgs).
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// A click on the cell's check box, as the grid passes it on.
        /// </summary>
        private static void Click(DataGridViewCell cell)
        {
            // The cell is made current first, as a real click would make it.
            cell.DataGridView.CurrentCell = cell;
            Raise(cell.DataGridView, "OnCellContentClick", new DataGridViewCellEventArgs(cell.ColumnIndex, cell.RowIndex));
        }

        private static DataGridViewCell AlertCell(MainForm form, double price)
        {
            var grid = Ui.Field<DataGridView>(form, "dataGridView1");
            // Single throws unless exactly one row has that price.
            var row = grid.Rows.Cast<DataGridViewRow>().Single(x => (double)x.Cells["ColPrice"].Value == price);
            return row.Cells["ColAlert"];
        }

        /// <summary>
        /// Trades at the ask at price and tells whether a note, of pitch if given, then starts on
        /// channel. Messages are not pumped, so the licence refusal does not stop the sound first.
        /// </summary>
        private static bool Trade(Host host, MidiLines midi, double price, Channel channel, Pitch? pitch = null)
        {
            HostTests.WaitForSound(host);
            var mark = midi.Text.Length;
            // The bid is a tick below price and the ask is at price, so the trade is at the ask.
            host.UpdateL1Data(price, 10, price - 0.25, price);
            // A null pitch accepts a note of any pitch.
            return midi.WaitForNoteOn(mark, channel, pitch);
        }
    }
}
