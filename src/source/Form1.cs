/*
 * Builds the window in code and wires the button. Each click turns the text box contents into six
 * MAC bytes with MagickPacket.Parse, then either reports the text as invalid or passes the bytes
 * to MagickPacket.Send and shows Sent in the label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace enMPacket
{
    /// <summary>
    /// The main window: a MAC address field, the Wake up button and a status line
    /// </summary>
    public class Form1 : Form
    {
        private TextBox textBox1;
        private Button button1;
        private Label label1;

        /// <summary>
        /// Makes the window and its controls
        /// </summary>
        public Form1()
        {
            textBox1 = new TextBox();
            button1 = new Button();
            label1 = new Label();

            textBox1.Location = new Point(12, 12);
            // The Name values matter because other code finds these controls through
            // Controls[name].
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(160, 20);

            button1.Location = new Point(180, 10);
            button1.Name = "button1";
            button1.Size = new Size(80, 23);
            button1.Text = "Wake up";
            button1.Click += new EventHandler(button1_Click);

            label1.Location = new Point(12, 42);
            label1.Name = "label1";
            label1.Size = new Size(248, 20);

            ClientSize = new Size(272, 70);
            Controls.Add(textBox1);
            Controls.Add(button1);
            Controls.Add(label1);
            Name = "Form1";
            Text = "enMPacket";
        }

        private void button1_Click(object sender, EventArgs e)
        {
            byte[] mac = MagickPacket.Parse(textBox1.Text);

            // Parse yields six zero bytes for text it can't read, such as empty or too short text,
            // so an all-zero result ends the click before anything is sent.
            if (Array.TrueForAll(mac, b => b == 0))
            {
                label1.Text = "Invalid MAC address";
                return;
            }

            MagickPacket.Send(mac);
            label1.Text = "Sent";
        }
    }
}
