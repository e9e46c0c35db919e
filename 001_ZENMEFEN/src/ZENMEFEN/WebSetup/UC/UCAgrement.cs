/*
 * Blocks advancing until the user accepts the agreement; Next then requests the following wizard
 * step.
 */
using System;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UCAgrement : UCBase
    {
        public UCAgrement()
        {
            InitializeComponent();
            // Matches the initial checkbox state, since CheckedChanged only fires on later
            // changes.
            BtnNext.Enabled = chbAccept.Checked;
        }

        private void chbAccept_CheckedChanged(object sender, EventArgs e)
        {
            BtnNext.Enabled = chbAccept.Checked;
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            OnMoveLevel(true);
        }
    }
}
