/*
 * Exercises the countdown window through its controls: each test creates and shows a fresh window,
 * sets minutes and seconds with the two spinners, presses buttons with PerformClick and reads the
 * mm:ss label. The count reaches the label from another thread through Invoke, so every wait goes
 * through WaitFor, which pumps this thread's message queue. An assertion that WaitFor is false
 * checks that something did not happen within a time span. Dispose presses Stopp while a count
 * still runs, so no clock outlives its test.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CppCLRWinformsProjekt.Tests
{
    /// <summary>
    /// Drives Form1 as Program.Main creates it, one window per test, through its controls.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        private readonly Form1 form;

        public Form1Tests()
        {
            // The program makes one Form1; each test starts from that state.
            Form1.anzeigeDelegate = null;
            this.form = new Form1();
            this.form.Show();
        }

        public void Dispose()
        {
            // Close in the countdown test disposes the window, so that case is checked first;
            // otherwise a running count is stopped before the window goes away.
            if (!this.form.IsDisposed && this.Control<Button>("btnStopp").Enabled)
            {
                this.Control<Button>("btnStopp").PerformClick();
            }
            this.form.Dispose();
        }

        private T Control<T>(string name) where T : Control
        {
            // Find with true also searches nested controls, such as those inside the group box; a
            // name that is not found throws on the index.
            return (T)this.form.Controls.Find(name, true)[0];
        }

        private string Timer
        {
            get { return this.Control<Label>("lblTimer").Text; }
        }

        /// <summary>Pumps the window's messages until the condition holds or the time is up.</summary>
        private static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            Stopwatch uhr = Stopwatch.StartNew();
            // The condition is checked before the deadline, so one that already holds returns true
            // at once without waiting.
            while (!condition())
            {
                if (uhr.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                // The label only changes when this thread handles the queued Invoke calls, so
                // without pumping the text would never update while the test waits; the short
                // sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        private void Start(int minuten, int sekunden)
        {
            this.Control<NumericUpDown>("nudMinuten").Value = minuten;
            this.Control<NumericUpDown>("nudSekunden").Value = sekunden;
            this.Control<Button>("btnStart").PerformClick();
        }

        [Fact]
        public void SettingTheTimeShowsMinutesAndSecondsWithLeadingZeros()
        {
            this.Control<NumericUpDown>("nudMinuten").Value = 5;
            this.Control<NumericUpDown>("nudSekunden").Value = 7;
            Assert.Equal("05:07", this.Timer);
            Assert.Equal(Color.Black, this.Control<Label>("lblTimer").ForeColor);

            NumericUpDown sekunden = this.Control<NumericUpDown>("nudSekunden");
            // Reading Value parses the typed text and clamps it to the spinner's maximum, expected
            // here as 59, and the label follows.
            sekunden.Text = "75";
            Assert.Equal(59, sekunden.Value);
            Assert.Equal("05:59", this.Timer);
        }

        [Fact]
        public void StartCountsDownOneSecondAStep()
        {
            this.Start(0, 3);
            Assert.False(this.Control<GroupBox>("gbZeiteinstellen").Visible);
            Assert.False(this.Control<Button>("btnStart").Enabled);
            Assert.True(this.Control<Button>("btnPause").Enabled);
            Assert.True(this.Control<Button>("btnStopp").Enabled);

            // From 00:03 the first step is expected within half a second of Start, and the next
            // one between 0.8 and 1.5 seconds later.
            Assert.True(WaitFor(() => this.Timer == "00:02", 500), this.Timer);
            Stopwatch schritt = Stopwatch.StartNew();
            Assert.True(WaitFor(() => this.Timer == "00:01", 1500), this.Timer);
            Assert.InRange(schritt.ElapsedMilliseconds, 800, 1500);

            // A clock still counting after the window closes calls Invoke on its label at the
            // next step, which throws on the counting thread.
            Exception fehler = null;
            UnhandledExceptionEventHandler melden = (sender, e) => fehler = (Exception)e.ExceptionObject;
            AppDomain.CurrentDomain.UnhandledException += melden;
            this.form.Close();
            // Long enough for the counting thread to take at least one more step after the window
            // is gone.
            Thread.Sleep(1500);
            AppDomain.CurrentDomain.UnhandledException -= melden;
            Assert.Null(fehler);
        }

        [Fact]
        public void PauseHoldsTheCountAndWeiterGoesOn()
        {
            Button pause = this.Control<Button>("btnPause");
            this.Start(1, 0);
            Assert.True(WaitFor(() => this.Timer == "00:59", 500), this.Timer);

            pause.PerformClick();
            Assert.Equal("Weiter", pause.Text);
            // While paused, the label must keep 00:59 for the whole 1.5 seconds.
            Assert.False(WaitFor(() => this.Timer != "00:59", 1500), this.Timer);

            pause.PerformClick();
            Assert.Equal("Pause", pause.Text);
            Assert.True(WaitFor(() => this.Timer == "00:58", 500), this.Timer);
        }

        [Fact]
        public void StoppEndsTheCountAndResetsTheControls()
        {
            this.Start(1, 30);
            Assert.True(WaitFor(() => this.Timer == "01:29", 500), this.Timer);
            // Stopping from the paused state also checks that the pause button's caption returns
            // to Pause.
            this.Control<Button>("btnPause").PerformClick();

            this.Control<Button>("btnStopp").PerformClick();
            Assert.Equal("00:00", this.Timer);
            Assert.Equal(0, this.Control<NumericUpDown>("nudMinuten").Value);
            Assert.Equal(0, this.Control<NumericUpDown>("nudSekunden").Value);
            Assert.True(this.Control<GroupBox>("gbZeiteinstellen").Visible);
            Assert.True(this.Control<Button>("btnStart").Enabled);
            Assert.False(this.Control<Button>("btnPause").Enabled);
            Assert.False(this.Control<Button>("btnStopp").Enabled);
            Assert.Equal("Pause", this.Control<Button>("btnPause").Text);
            Assert.False(WaitFor(() => this.Timer != "00:00", 1500), this.Timer);

            // Started again within the second, the clock still takes one step a second.
            this.Start(1, 0);
            Assert.True(WaitFor(() => this.Timer == "00:59", 500), this.Timer);
            this.Control<Button>("btnStopp").PerformClick();
            this.Start(1, 0);
            // From 01:00, a single clock reaches at most 00:58 in 1.5 seconds; reaching 00:57
            // would mean the stopped clock is still stepping alongside the new one.
            Assert.False(WaitFor(() => this.Timer == "00:57", 1500), this.Timer);
        }

        [Fact]
        public void AlarmAtZeroStopsAndStaysDarkRedUntilTheTimeIsSetAgain()
        {
            this.Start(0, 2);
            // Two steps from 00:02 end the count, which re-enables Start; three seconds leave room
            // for both.
            Assert.True(WaitFor(() => this.Control<Button>("btnStart").Enabled, 3000), this.Timer);
            Assert.Equal("00:00", this.Timer);
            Assert.Equal(Color.DarkRed, this.Control<Label>("lblTimer").ForeColor);
            Assert.True(this.Control<GroupBox>("gbZeiteinstellen").Visible);
            Assert.False(this.Control<Button>("btnPause").Enabled);
            Assert.False(this.Control<Button>("btnStopp").Enabled);
            // The dark red must hold for at least 1.2 seconds on its own; only a new time setting
            // turns it back to black.
            Assert.False(WaitFor(() => this.Control<Label>("lblTimer").ForeColor != Color.DarkRed, 1200));

            this.Control<NumericUpDown>("nudSekunden").Value = 4;
            Assert.Equal(Color.Black, this.Control<Label>("lblTimer").ForeColor);
        }

        [Fact]
        public void StartAtZeroEndsAtOnceInTheAlarm()
        {
            Label timer = this.Control<Label>("lblTimer");
            string angezeigt = "";
            // Every shown text is collected, so a brief value such as a negative count is caught
            // even if it is overwritten at once.
            timer.TextChanged += (sender, e) => angezeigt += timer.Text + " ";

            this.Start(0, 0);
            Assert.True(WaitFor(() => this.Control<Button>("btnStart").Enabled, 500), angezeigt);
            Assert.Equal("00:00", this.Timer);
            Assert.Equal(Color.DarkRed, timer.ForeColor);
            // Starting at zero must never step below it, so no minus sign may appear.
            Assert.False(WaitFor(() => angezeigt.Contains("-"), 1200), angezeigt);
        }
    }
}
