using System.Threading;

namespace CppCLRWinformsProjekt
{
    /// <summary>
    /// Counts down minuten and sekunden on its own thread, one step per delay milliseconds, and
    /// pushes each value to Form1.
    /// </summary>
    public class Uhr
    {
        public int minuten;
        public int sekunden;
        public int hours;
        public bool aktiv;
        public bool pausiert;
        public bool alarmm;
        public bool alarmAusgabe;
        public int delay;
        private Thread thread;

        public Uhr()
        {
            this.minuten = 0;
            this.sekunden = 0;
            this.hours = 0;
            this.delay = 1000;
            this.aktiv = false;
            this.pausiert = false;
            this.alarmm = false;
            this.alarmAusgabe = false;
        }

        /// <summary>
        /// A paused clock keeps its thread; only a start from the stopped state creates one.
        /// </summary>
        public void start()
        {
            if (this.pausiert == true)
            {
                this.pausiert = false;
            }
            else
            {
                this.aktiv = true;
                this.thread = new Thread(new ThreadStart(this.zeitfluss));
                this.thread.Start();
            }
        }

        public void stop()
        {
            // Clearing aktiv ends the zeitfluss loop at its next check.
            this.aktiv = false;
            this.pausiert = false;
            this.hours = 0;
            this.minuten = 0;
            this.sekunden = 0;
        }

        public void pause()
        {
            this.pausiert = true;
        }

        public void zeitfluss()
        {
            // A thread still asleep from before a stop ends here, even when a new start has set
            // aktiv again.
            while (this.aktiv && this.thread == Thread.CurrentThread)
            {
                if (this.pausiert == false)
                {
                    // Borrows a minute when sekunden is 0, so 2:00 becomes 1:59; from minute 0 it
                    // gives 59:59, which SetText takes as the alarm.
                    if (this.sekunden == 0)
                    {
                        this.sekunden = 59;
                        this.minuten = (this.minuten == 0) ? 59 : (this.minuten - 1);
                    }
                    else
                    {
                        this.sekunden -= 1;
                        if (this.sekunden == 0 && this.minuten == 0)
                        {
                            // On a thread of its own, so its five-second sleep does not hold
                            // back the 00:00 update.
                            Thread alarm = new Thread(new ThreadStart(this.alarmAnzeige));
                            alarm.Start();
                        }
                    }
                    // Invoke waits for SetText, which stops the clock at 00:00, so aktiv is
                    // already false when the loop checks again.
                    Form1.uhrLabel.Invoke(Form1.anzeigeDelegate, this.minuten, this.sekunden);
                    Thread.Sleep(this.delay);
                }
            }
        }

        public void alarmAnzeige()
        {
            this.alarmAusgabe = true;
            Thread.Sleep(5000);
            this.alarmAusgabe = false;
        }
    }
}
