/*
 * A countdown timer window: two spinners set minutes and seconds, and setTimer mirrors them into
 * the large mm:ss label. Start copies the spinner values into an Uhr and starts its counting
 * thread. On each tick that thread calls back through the static uhrLabel and anzeigeDelegate, so
 * SetText runs on the UI thread. At 00:00, SetText presses Stopp, which ends the count and resets
 * the controls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace CppCLRWinformsProjekt
{
    // Delegate definieren
    public delegate void AnzeigeDelegate(int minuten, int sekunden);

    /// <summary>
    /// Zusammenfassung für Form1
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Static so the Uhr thread can reach the label; its Invoke runs anzeigeDelegate on the
        /// thread that owns the label.
        /// </summary>
        public static Label uhrLabel;
        /// <summary>
        /// Uhr calls this once per tick with the remaining minutes and seconds; every Form1
        /// constructor adds its own SetText with +=.
        /// </summary>
        public static AnzeigeDelegate anzeigeDelegate;
        private Panel panel1;
        private Uhr meineUhr;
        private Label lblTimer;
        private Button btnStart;
        private Button btnStopp;
        private Button btnPause;
        private NumericUpDown nudMinuten;
        private NumericUpDown nudSekunden;
        private GroupBox gbZeiteinstellen;
        private Label lblSekunden;
        private Label lblMinuten;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components;

        public Form1()
        {
            this.InitializeComponent();
            this.meineUhr = new Uhr();
            // Both statics must be set before Start is clicked, because the counting thread uses
            // them on its first tick.
            Form1.uhrLabel = this.lblTimer;
            Form1.anzeigeDelegate += new AnzeigeDelegate(this.SetText);
        }

        private void DisposeComponents()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Ends the counting thread, which would otherwise keep running without the window.
                this.meineUhr.stop();
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
                return;
            }
            base.Dispose(false);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTimer = new Label();
            this.btnStart = new Button();
            this.btnStopp = new Button();
            this.btnPause = new Button();
            this.nudMinuten = new NumericUpDown();
            this.nudSekunden = new NumericUpDown();
            this.gbZeiteinstellen = new GroupBox();
            this.lblSekunden = new Label();
            this.lblMinuten = new Label();
            this.panel1 = new Panel();
            ((ISupportInitialize)this.nudMinuten).BeginInit();
            ((ISupportInitialize)this.nudSekunden).BeginInit();
            this.gbZeiteinstellen.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTimer
            // 
            this.lblTimer.Dock = DockStyle.Top;
            this.lblTimer.Font = new Font("Microsoft Sans Serif", 48f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTimer.ForeColor = Color.Black;
            this.lblTimer.Location = new Point(0, 0);
            this.lblTimer.Name = "lblTimer";
            this.lblTimer.Size = new Size(284, 73);
            this.lblTimer.TabIndex = 0;
            this.lblTimer.Text = "00:00";
            this.lblTimer.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnStart
            // 
            this.btnStart.Location = new Point(180, 40);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(75, 23);
            this.btnStart.TabIndex = 1;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new EventHandler(this.btnStart_Click);
            // 
            // btnStopp
            // 
            this.btnStopp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnStopp.Enabled = false;
            this.btnStopp.Location = new Point(197, 91);
            this.btnStopp.Name = "btnStopp";
            this.btnStopp.Size = new Size(75, 23);
            this.btnStopp.TabIndex = 2;
            this.btnStopp.Text = "Stopp";
            this.btnStopp.UseVisualStyleBackColor = true;
            this.btnStopp.Click += new EventHandler(this.btnStopp_Click);
            // 
            // btnPause
            // 
            this.btnPause.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnPause.Enabled = false;
            this.btnPause.Location = new Point(116, 91);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new Size(75, 23);
            this.btnPause.TabIndex = 3;
            this.btnPause.Text = "Pause";
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new EventHandler(this.btnPause_Click);
            // 
            // nudMinuten
            // 
            this.nudMinuten.Location = new Point(21, 43);
            this.nudMinuten.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.nudMinuten.Name = "nudMinuten";
            this.nudMinuten.Size = new Size(50, 20);
            this.nudMinuten.TabIndex = 4;
            this.nudMinuten.ValueChanged += new EventHandler(this.nudMinuten_ValueChanged);
            // 
            // nudSekunden
            // 
            this.nudSekunden.Location = new Point(77, 43);
            this.nudSekunden.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.nudSekunden.Name = "nudSekunden";
            this.nudSekunden.Size = new Size(44, 20);
            this.nudSekunden.TabIndex = 5;
            this.nudSekunden.ValueChanged += new EventHandler(this.nudSekunden_ValueChanged);
            // 
            // gbZeiteinstellen
            // 
            this.gbZeiteinstellen.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.gbZeiteinstellen.Controls.Add(this.lblSekunden);
            this.gbZeiteinstellen.Controls.Add(this.lblMinuten);
            this.gbZeiteinstellen.Controls.Add(this.btnStart);
            this.gbZeiteinstellen.Controls.Add(this.nudSekunden);
            this.gbZeiteinstellen.Controls.Add(this.nudMinuten);
            this.gbZeiteinstellen.Location = new Point(12, 3);
            this.gbZeiteinstellen.Name = "gbZeiteinstellen";
            this.gbZeiteinstellen.Size = new Size(260, 82);
            this.gbZeiteinstellen.TabIndex = 6;
            this.gbZeiteinstellen.TabStop = false;
            this.gbZeiteinstellen.Text = "Zeiteinstellen";
            // 
            // lblSekunden
            // 
            this.lblSekunden.AutoSize = true;
            this.lblSekunden.Location = new Point(74, 27);
            this.lblSekunden.Name = "lblSekunden";
            this.lblSekunden.Size = new Size(56, 13);
            this.lblSekunden.TabIndex = 7;
            this.lblSekunden.Text = "Sekunden";
            // 
            // lblMinuten
            // 
            this.lblMinuten.AutoSize = true;
            this.lblMinuten.Location = new Point(18, 27);
            this.lblMinuten.Name = "lblMinuten";
            this.lblMinuten.Size = new Size(45, 13);
            this.lblMinuten.TabIndex = 6;
            this.lblMinuten.Text = "Minuten";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbZeiteinstellen);
            this.panel1.Controls.Add(this.btnPause);
            this.panel1.Controls.Add(this.btnStopp);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 73);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(284, 125);
            this.panel1.TabIndex = 7;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 198);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblTimer);
            this.Name = "Form1";
            this.Text = "Uhr";
            this.Load += new EventHandler(this.Form1_Load);
            ((ISupportInitialize)this.nudMinuten).EndInit();
            ((ISupportInitialize)this.nudSekunden).EndInit();
            this.gbZeiteinstellen.ResumeLayout(false);
            this.gbZeiteinstellen.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Builds mm:ss from the spinners, adding a leading zero below 10, so 5 and 7 give 05:07.
        /// The spinners cap at 59, so each part has at most two digits. It also undoes the dark red
        /// left by an alarm.
        /// </summary>
        private void setTimer()
        {
            this.lblTimer.Text = "";
            if (this.nudMinuten.Value < 10)
            {
                this.lblTimer.Text = "0";
            }
            this.lblTimer.Text += this.nudMinuten.Value;
            this.lblTimer.Text += ":";
            if (this.nudSekunden.Value < 10)
            {
                this.lblTimer.Text += "0";
            }
            this.lblTimer.Text += this.nudSekunden.Value;
            this.lblTimer.ForeColor = Color.Black;
        }

        private void nudMinuten_ValueChanged(object sender, EventArgs e)
        {
            this.setTimer();
        }

        /// <summary>
        /// Runs on the UI thread through Invoke and formats the thread's counts like setTimer, so 1
        /// and 59 give 01:59.
        /// </summary>
        private void SetText(int minuten, int sekunden)
        {
            this.lblTimer.Text = "";
            if (minuten < 10)
            {
                this.lblTimer.Text = "0";
            }
            this.lblTimer.Text += minuten;
            this.lblTimer.Text += ":";
            if (sekunden < 10)
            {
                this.lblTimer.Text += "0";
            }
            this.lblTimer.Text += sekunden;
            // At 00:00 stops through the Stopp button, which ends the counting loop and resets the
            // controls, then marks the alarm in dark red, after setTimer has painted it black.
            if (((minuten == 0) && (sekunden == 0)) || ((minuten == 59) && (sekunden == 59)))
            {
                this.btnStopp.PerformClick();
                this.lblTimer.ForeColor = Color.DarkRed;
            }
        }

        private void nudSekunden_ValueChanged(object sender, EventArgs e)
        {
            this.setTimer();
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // Values are handed over before start. The thread's first tick runs at once, so 2:00
            // shows 01:59 right after the click.
            this.meineUhr.minuten = (int)this.nudMinuten.Value;
            this.meineUhr.sekunden = (int)this.nudSekunden.Value;
            this.meineUhr.start();
            this.gbZeiteinstellen.Visible = false;
            this.btnStart.Enabled = false;
            this.btnStopp.Enabled = true;
            this.btnPause.Enabled = true;
            this.lblTimer.ForeColor = Color.Black;
        }

        private void btnStopp_Click(object sender, EventArgs e)
        {
            // Clearing aktiv makes the counting loop exit on its next check.
            this.meineUhr.stop();
            this.lblTimer.Text = "00:00";
            this.btnPause.Enabled = false;
            this.btnPause.Text = "Pause";
            this.btnStopp.Enabled = false;
            this.btnStart.Enabled = true;
            this.gbZeiteinstellen.Visible = true;
            // If the spinners hold nonzero values, zeroing them fires ValueChanged, and setTimer
            // repaints 00:00 in black.
            this.nudMinuten.Value = 0;
            this.nudSekunden.Value = 0;
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            // While paused, a second click calls start. There, start only clears pausiert, so the
            // running thread resumes and no new one is created.
            if (this.meineUhr.pausiert == false)
            {
                this.meineUhr.pause();
                this.btnPause.Text = "Weiter";
            }
            else
            {
                this.meineUhr.start();
                this.btnPause.Text = "Pause";
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
        }
    }
}
