using System;

namespace ZENMEFEN.WebSetup.UC
{
    public delegate void EventHandlerMoveLevel(object sender, EventHandlerMoveLevelArg e);

    /// <summary>
    /// Where a page asks the wizard to go: LevelNextSetup when IsNext, else LevelPreviousSetup
    /// </summary>
    public class EventHandlerMoveLevelArg : EventArgs
    {
        public EventHandlerMoveLevelArg()
        {
            IsNext = true;
        }

        public bool IsNext { get; set; }
        public EnumLevelSetup LevelNextSetup { get; set; }
        public EnumLevelSetup LevelPreviousSetup { get; set; }
    }
}
