/*
 * Company name page with an empty body; Next only asks the wizard to move forward.
 */
using System;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UCCompanyName : UCBase
    {
        public UCCompanyName()
        {
            InitializeComponent();
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            OnMoveLevel(true);
        }
    }
}
