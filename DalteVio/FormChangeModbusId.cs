using System;
using System.Windows.Forms;

namespace DalteVio
{
    /// <summary>
    /// Lets the user choose a new Modbus id; OK stores it in GlobalVar.indialogresult.
    /// </summary>
    public partial class FormChangeModbusId : Form
    {
        public FormChangeModbusId()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Offers an id; the first one offered is preselected.
        /// </summary>
        public void AddIdInCombobox(int id)
        {
            comboBoxId.Items.Add(id);
            if (comboBoxId.SelectedIndex < 0)
            {
                comboBoxId.SelectedIndex = 0;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            GlobalVar.indialogresult = (int)comboBoxId.SelectedItem;
        }
    }
}
