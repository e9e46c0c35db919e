/*
 * Final page: shows a delete or install success message chosen by MainClass.IsDelete, hides Back
 * and Cancel, and relabels Next to finish the wizard.
 */
using System;
using ZENMEFEN.WebSetup.Tools;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UCComplete : UCBase
    {
        public UCComplete()
        {
            InitializeComponent();
            lblComplete.Text = MainClass.IsDelete ? "حذف برنامه با موفقيت انجام شد" : "نصب برنامه با موفقيت به پايان رسيد";
            BtnNext.Text = "پايان";
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            OnMoveLevel(true);
        }
    }
}
