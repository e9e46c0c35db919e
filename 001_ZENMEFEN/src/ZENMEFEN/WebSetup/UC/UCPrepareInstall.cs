/*
 * Summarizes the pending install or update from MainClass once, at construction; Next moves on.
 */
using System;
using ZENMEFEN.WebSetup.Tools;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UCPrepareInstall : UCBase
    {
        public UCPrepareInstall()
        {
            InitializeComponent();
            // An update shows the target folder, and a new install shows site/virtual directory;
            // the database and server follow on a second line.
            lblSummary.Text = (MainClass.IsUpdate ? "به روز رسانی برنامه در مسير : " + MainClass.FilesDirectory
                                                  : "نصب برنامه در : " + MainClass.SiteName + "/" + MainClass.VirtualDirectory) + "\n" +
                              "بانك اطلاعاتي : " + MainClass.DataBaseName + " (" + MainClass.IPAdd + ")";
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            OnMoveLevel(true);
        }
    }
}
