/*
 * Handler signature receiving the raising UploaderFile and plain EventArgs.
 */
using System;
using ZENMEFEN.Tools.Web.Component;

namespace ZENMEFEN.Tools.Web
{
    public delegate void FileSelectedEventHandler(UploaderFile sender, EventArgs e);
}
