using System;
using System.ComponentModel;

namespace ZENMEFEN.Tools.Web
{
    /// <summary>Sets or retrieves the type of cursor to display as the mouse pointer moves over the object.</summary>
    [Description("Sets or retrieves the type of cursor to display as the mouse pointer moves over the object.")]
    public enum CursorEnum
    {
        /// <summary>
        /// VisibleControl.GetCursorStyle maps these member names to CSS cursor keywords, so
        /// renaming a member changes the rendered cursor.
        /// </summary>
        AllScroll,
        Auto,
        ColResize,
        CrossHair,
        Default,
        Hand,
        Help,
        Move,
        NoDrop,
        NotAllowed,
        Pointer,
        Progress,
        RowResize,
        Text,
        VerticalText,
        Wait,
        N_resize,
        NE_resize,
        NW_resize,
        S_resize,
        SE_resize,
        SW_resize,
        E_resize,
        W_resize
    }
}
