using System;
using System.IO;
using ZENMEFEN.WebSetup.Tools;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UCAddress : UCBase
    {
        public UCAddress()
        {
            InitializeComponent();
            txtAddress.Text = MainClass.FilesDirectory;
        }

        /// <summary>
        /// The folder of the install to update; the update path goes on to the shortcut page
        /// </summary>
        private void BtnNext_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(txtAddress.Text))
            {
                lblError.Text = "مسير وارد شده وجود ندارد";
                return;
            }
            MainClass.FilesDirectory = txtAddress.Text;
            if (MainClass.IsUpdate) LevelNextSetup = EnumLevelSetup.Shortcut;
            OnMoveLevel(true);
        }
    }
}
