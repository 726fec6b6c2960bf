using System;
using System.Windows.Forms;

namespace DalteVio
{
    /// <summary>
    /// Shows the progress of a firmware download and then its outcome. It stays TopMost until the
    /// user presses OK, which the caller waits for.
    /// </summary>
    public partial class UpdateProgress : Form
    {
        private modbusControl.ModbusControl modbusControl;

        public UpdateProgress(modbusControl.ModbusControl modbusControl)
        {
            InitializeComponent();
            this.modbusControl = modbusControl;
            this.modbusControl.ProgressUpdated += new modbusControl.ModbusControl.ProgressUpdatedHandler(modbusControl_ProgressUpdated);
        }

        private void modbusControl_ProgressUpdated(int percentCompleted)
        {
            progressBar1.Value = percentCompleted;
            Application.DoEvents();
        }

        /// <summary>
        /// Shows the message and the OK button.
        /// </summary>
        public void Finish(string message)
        {
            modbusControl.ProgressUpdated -= new modbusControl.ModbusControl.ProgressUpdatedHandler(modbusControl_ProgressUpdated);
            labelMessage.Text = message;
            buttonOK.Visible = true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            TopMost = false;
            Hide();
        }
    }
}
