using System;
using System.Windows.Forms;

namespace ZENMEFEN.WebSetup.UC
{
    /// <summary>
    /// Base of every wizard page: the title labels, the Back, Next and Cancel buttons and the steps they lead to
    /// </summary>
    public partial class UCBase : UserControl
    {
        public UCBase()
        {
            InitializeComponent();
        }

        public EnumLevelSetup LevelNextSetup { get; set; }
        public EnumLevelSetup LevelPreviousSetup { get; set; }

        public event EventHandlerMoveLevel MoveLevel;
        public event EventHandler CancelUserControl;

        /// <summary>
        /// Asks the wizard for the next step (isNext true) or the previous one
        /// </summary>
        protected void OnMoveLevel(bool isNext)
        {
            if (MoveLevel != null)
                MoveLevel(this, new EventHandlerMoveLevelArg { IsNext = isNext, LevelNextSetup = LevelNextSetup, LevelPreviousSetup = LevelPreviousSetup });
        }

        private void BtnPrev_Click(object sender, EventArgs e)
        {
            OnMoveLevel(false);
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            if (CancelUserControl != null)
                CancelUserControl(this, EventArgs.Empty);
        }
    }
}
