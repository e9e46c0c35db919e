/*
 * Handler signature receiving the raising UploaderFile and a new file name.
 */
using ZENMEFEN.Tools.Web.Component;

namespace ZENMEFEN.Tools.Web
{
    public delegate void FileSavedEventHandler(UploaderFile sender, string NewFileName);
}
