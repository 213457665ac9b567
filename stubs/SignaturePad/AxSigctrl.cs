// STAND-IN: a plain replacement for the signature pad's ActiveX control (AxSIGCTRLLib.AxSigctrl),
// which needs a pad device and ActiveX, neither of which exists here. After CollectSignature the
// mouse is the pen: strokes drawn on the control are recorded as pen samples, and Enter or a pause
// of 1.5 s after the pen lifts ends the capture and raises SignatureComplete.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Pelleren;

namespace AxSIGCTRLLib
{
    public class AxSigctrl : UserControl, ISupportInitialize
    {
        private const int PEN_DOWN = 255;
        private const int PEN_UP = 0;
        // Like a pad's memory, the stand-in keeps a fixed number of samples.
        private const int MAX_SAMPLES = 1279;

        private readonly List<Packet> samples = new List<Packet>();
        private readonly Timer pauseTimer = new Timer();
        private bool collecting;
        private bool penDown;
        private int startTime;
        private string signatureString = "";

        public event EventHandler SignatureComplete;

        public AxSigctrl()
        {
            BackColor = Color.White;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;
            pauseTimer.Interval = 1500;
            pauseTimer.Tick += delegate { Complete(); };
        }

        /// <summary>The ActiveX state from the designer's resources; the stand-in keeps none.</summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>
        /// The samples of the last capture packed with Pelleren.BitBuffer.Pack, or "" when nothing
        /// was drawn.
        /// </summary>
        public string SignatureString
        {
            get { return signatureString; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Starts a new capture.</summary>
        public int CollectSignature()
        {
            samples.Clear();
            signatureString = "";
            penDown = false;
            collecting = true;
            startTime = Environment.TickCount;
            Invalidate();
            return 0;
        }

        private void AddSample(int x, int y, int pressure)
        {
            if (samples.Count == MAX_SAMPLES) return;
            samples.Add(new Packet(x, y, pressure, Environment.TickCount - startTime));
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!collecting || e.Button != MouseButtons.Left) return;
            pauseTimer.Stop();
            penDown = true;
            AddSample(e.X, e.Y, PEN_DOWN);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (collecting && penDown) AddSample(e.X, e.Y, PEN_DOWN);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!collecting || !penDown) return;
            penDown = false;
            AddSample(e.X, e.Y, PEN_UP);
            pauseTimer.Start();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (collecting && keyData == Keys.Enter)
            {
                Complete();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void Complete()
        {
            pauseTimer.Stop();
            if (!collecting) return;
            collecting = false;
            signatureString = samples.Count > 0 ? new BitBuffer().Pack(samples.ToArray()) : "";
            if (SignatureComplete != null)
                SignatureComplete(this, EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 1; i < samples.Count; i++)
            {
                if (samples[i - 1].p != PEN_UP && samples[i].p != PEN_UP)
                    e.Graphics.DrawLine(Pens.Black, samples[i - 1].x, samples[i - 1].y, samples[i].x, samples[i].y);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) pauseTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
