using System.Globalization;
using System.Resources;
using Stimulsoft.Report;

namespace OBRILIA.ReportHelper.Base
{
    /// <summary>
    /// مدیریت بین المللی سازی گزارش
    /// </summary>
    public class GlobalizationManager : IStiGlobalizationManager, IStiGlobalizationManagerList
    {
        #region پیاده سازی اینترفیس ها

        /// <summary>
        /// این متود باید مقادیری که قابل ترجمه هستند را برگرداند
        /// </summary>
        /// <returns></returns>
        public string[] GetTextGlobalizedNames()
        {
            // Only "Emp_No" is listed as a translatable text name; other names are not offered for
            // translation.
            return new string[]
                       {
                           "Emp_No"
                       };
        }

        /// <summary>
        /// این متود باید مقادیری که قابل ترجمه هستند را برگرداند
        /// </summary>
        /// <returns></returns>
        public string[] GetImageGlobalizedNames()
        {
            // No image names are translatable.
            return new string[0];
        }

        /// <summary>
        /// فرهنگ زبان
        /// </summary>
        public CultureInfo Culture
        {

            get
            {
                return culture;
            }

            set
            {
                culture = value;

            }

        }

        /// <summary>
        /// این متود رشته های بین المللی شده را برمی گرداند
        /// </summary>
        /// <param name="name">مقداری که باید ترجمه شود</param>
        /// <returns></returns>
        public string GetString(string name)
        {
            // Lookups go to the shared resource manager with the current Culture, so changing
            // Culture changes later results.
            return nativeManager.GetString(name, Culture);
        }

        /// <summary>
        /// این متود تصاویر بین المللی شده را برمی گرداند
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public object GetObject(string name)
        {
            return nativeManager.GetObject(name, Culture);
        }

        #endregion

        CultureInfo culture;

        System.Resources.ResourceManager nativeManager;
        
        /// <summary>
        /// The basename argument is not used; strings always come from
        /// ResourcesHelper.ResourceManager.
        /// </summary>
        public GlobalizationManager(string basename, CultureInfo culture)
        {
            this.nativeManager = ResourcesHelper.ResourceManager;
            this.culture = culture;
            
        }       
        
    }
}
