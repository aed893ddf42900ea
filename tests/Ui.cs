using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The program's forms share singletons and the settings file, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorvoLor.Tests
{
    /// <summary>
    /// Runs test code on a WinForms thread of its own, as the program's forms need, and pumps its
    /// messages. A message box that comes up meanwhile is closed, and its text is kept in
    /// MessageBoxes.
    /// </summary>
    internal static class Ui
    {
        public static readonly List<string> MessageBoxes = new List<string>();

        public static void Run(Action action)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                // Mono's WindowsFormsSynchronizationContext posts to the thread that made the first
                // one, so a BackgroundWorker's completion would never reach a later test's thread.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new ThreadContext());
                // A WinForms timer also ticks inside the modal loop of a message box.
                var closer = new System.Windows.Forms.Timer { Interval = 100 };
                closer.Tick += (sender, e) => CloseMessageBoxes();
                closer.Start();
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    closer.Dispose();
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        form.Dispose();
                    }
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// Pumps messages until the condition holds or the time is up; returns the condition.
        /// </summary>
        public static bool PumpUntil(Func<bool> condition, int milliseconds = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                CloseMessageBoxes();
                Thread.Sleep(10);
            }

            return condition();
        }

        public static void Pump(int milliseconds)
        {
            PumpUntil(() => false, milliseconds);
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// Posts to the thread that made it, through a control of its own.
        /// </summary>
        private sealed class ThreadContext : SynchronizationContext
        {
            private readonly Control _control = new Control();

            public ThreadContext()
            {
                _control.CreateControl();
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _control.BeginInvoke(d, state);
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                _control.Invoke(d, state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        /// <summary>
        /// Runs action once on the first visible form with this title, such as a dialog that is
        /// about to block the caller.
        /// </summary>
        public static void OnForm(string text, Action<Form> action)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == text && f.Visible);
                if (form != null)
                {
                    timer.Dispose();
                    action(form);
                }
            };
            timer.Start();
        }

        private static void CloseMessageBoxes()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                var text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form) as string;
                lock (MessageBoxes)
                {
                    MessageBoxes.Add(text);
                }

                if (form.InvokeRequired)
                {
                    form.BeginInvoke(new Action(form.Close));
                }
                else
                {
                    form.Close();
                }
            }
        }
    }
}
