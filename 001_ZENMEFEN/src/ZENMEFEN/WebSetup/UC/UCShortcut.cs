/*
 * Wizard page that collects two choices before setup: whether to create a shortcut, and, only for
 * the Pwkara program, whether a face-recognition attendance device is present. Both choices are
 * stored in Tools.MainClass, where UCSetup reads them.
 */
using System;
using System.Windows.Forms;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UCShortcut : UCBase
    {
        public UCShortcut()
        {
            InitializeComponent();
        }

        private void chbShortcut_CheckedChanged(object sender, EventArgs e)
        {
            Tools.MainClass.IsShortcut = chbShortcut.Checked;
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            // Stored again on Next as well as on each change, so the value is set even if the box
            // is never toggled.
            Tools.MainClass.IsIFace = chbIsIFace.Checked;
            if ((sender as Button).Tag != null && (sender as Button).Tag.ToString() != "Delete")
                OnMoveLevel(true);
        }

        private void UCShortcut_Load(object sender, EventArgs e)
        {
            // For other programs the device option is hidden and forced to false, so UCSetup never
            // runs the SDK registration for them.
            if (Tools.MainClass.programsEnum == Tools.ProgramsEnum.Pwkara)
            {
                gbIFace.Visible = true;
                chbIsIFace.Checked = Tools.MainClass.IsIFace;
            }
            else
            {
                gbIFace.Visible = false;
                Tools.MainClass.IsIFace = false;
                chbIsIFace.Checked = Tools.MainClass.IsIFace;
            }
        }

        private void chbIsIFace_CheckedChanged(object sender, EventArgs e)
        {
            Tools.MainClass.IsIFace = chbIsIFace.Checked;

        }
    }
}
