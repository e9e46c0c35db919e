namespace OBRILIA.ReportHelper
{
    /// <summary>
    /// ریسورس های گزارش (عنوان ستون ها)؛ متن ها در MyResources.resx هستند و ResourcesHelper آن ها را می خواند
    /// </summary>
    internal class MyResources
    {
    }
}
