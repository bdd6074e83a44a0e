/*
 * Welcome-screen plugin with no image and empty Show and Close; its only effect is Result, which
 * reports whether AppLoadInfo chose to close the application.
 */
namespace DC.AppLoadInfo
{
    using MapGIS.Desktop.UI.Controls;
    using MapGIS.PluginEngine;
    using System.Drawing;
    using System.Windows.Forms;

    public class CheckPage : IWelcomeScreen, IPlugin
    {
        public void Close()
        {
        }

        /// <summary>
        /// Cancel once OnConnection has handled a non-.mapx argument, otherwise OK, including
        /// before OnConnection has run.
        /// </summary>
        public System.Windows.Forms.DialogResult Result
        {
            get
            {
                if (AppLoadInfo.CloseApplication)
                {
                    return System.Windows.Forms.DialogResult.Cancel;
                }
                return System.Windows.Forms.DialogResult.OK;
            }
        }

        public Image ScreenImage
        {
            get
            {
                return null;
            }
        }

        public void Show()
        {
        }
    }
}
