/*
 * Defines fourteen plug-in commands with one shared body. Each reports a fixed caption and name,
 * is always enabled and never checked, and on click calls GApp.g_driverobj.go("", true) unless
 * that shared object is null. The go arguments are the same in all fourteen, so the classes differ
 * only in Caption and Name. Every OnCreate here is empty, so none of these commands runs the
 * license check that the other command files call at creation.
 */
using plug = MapGIS.PluginEngine;
using MapGIS.PluginEngine;
using System.Windows.Forms;
using MapGIS.Controls;
using System.Drawing;
using MapGIS.GISControl;
using MapGIS.GeoObjects;
using MapGIS.GeoMap;

namespace DC.SurveyAlter
{
    /// <summary>
    /// 耕地等别属性修改
    /// </summary>
    public class CmdNYDDB_AttUpdate : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        /// <summary>
        /// A null Bitmap means no image is supplied with this command; Message and Tooltip below
        /// are likewise empty strings.
        /// </summary>
        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            // Caption and Name are the only values that set this class apart from the other
            // thirteen in this file.
            get { return "耕地等别属性修改"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdNYDDB_AttUpdate"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // When the shared GApp.g_driverobj is null, the click ends silently with no message.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            // This is the same call, with the same arguments, as every other command in this file.
            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        /// <summary>
        /// Left empty, so unlike the commands in the other files, no license check runs when this
        /// command is created.
        /// </summary>
        public void OnCreate(IApplication hook)
        {
        }

        #endregion
    }

    /// <summary>
    /// Follows the same pattern as CmdNYDDB_AttUpdate, differing only in its caption and in Name,
    /// which is kept equal to the class name.
    /// </summary>
    public class CmdNYDJB_AttUpdate : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "农用地级别属性修改"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdNYDJB_AttUpdate"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // Returns without a message while GApp.g_driverobj is unset.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }

        /// <summary>
        /// Empty, so creating this command performs no license check.
        /// </summary>
        public void OnCreate(IApplication hook)
        {
        }

        #endregion
    }

    /// <summary>
    /// Follows the same pattern as the two attribute-update commands above; only its caption and
    /// Name differ.
    /// </summary>
    public class CmdPEWY_AttUpdate : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "批准未建设土地属性修改"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdPEWY_AttUpdate"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // A null shared GApp.g_driverobj makes the click a silent no-op.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        /// <summary>
        /// No license check is made at creation, matching the rest of this file.
        /// </summary>
        public void OnCreate(IApplication hook)
        {
        }

        #endregion
    }

    /// <summary>
    /// Follows the CmdNYDDB_AttUpdate pattern with its own caption. Its click makes the same go("",
    /// true) call on GApp.g_driverobj.
    /// </summary>
    public class CmdNYDDB_Del : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "删除耕地等别"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdNYDDB_Del"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // The click only proceeds when GApp.g_driverobj has been assigned.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        /// <summary>
        /// Empty: creation does nothing for this command.
        /// </summary>
        public void OnCreate(IApplication hook)
        {
        }

        #endregion
    }

    /// <summary>
    /// Has the same structure as CmdNYDDB_Del; only Caption and Name change.
    /// </summary>
    public class CmdNYDJB_Del : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "删除农用地级别"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdNYDJB_Del"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // No message is shown when GApp.g_driverobj is null; the click simply returns.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        public void OnCreate(IApplication hook)
        {
        }

        #endregion
    }

    /// <summary>
    /// Has the same structure as the other delete commands in this file, with its own caption and
    /// Name.
    /// </summary>
    public class CmdPEWY_Del : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "删除批准未建设土地"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdPEWY_Del"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            // The arguments are the same fixed pair used across this file, so go receives nothing
            // that identifies this command.
            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        public void OnCreate(IApplication hook)
        {
        }

        #endregion
    }

    /// <summary>
    /// Follows the same pattern as the classes above, with a caption of its own and Name equal to
    /// the class name.
    /// </summary>
    public class CmdNYDDB_Div : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "分割耕地等别"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdNYDDB_Div"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // Guards go against a null shared GApp.g_driverobj, returning without notice.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        public void OnCreate(IApplication hook)
        {
        }

        #endregion
    }

    /// <summary>
    /// Has the same body as CmdNYDDB_Div; only Caption and Name differ.
    /// </summary>
    public class CmdNYDJB_Div : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "分割农用地级别"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdNYDJB_Div"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        /// <summary>
        /// Empty, like every OnCreate in this file, so no license check runs.
        /// </summary>
        public void OnCreate(IApplication hook)
        {

        }

        #endregion
    }

    /// <summary>
    /// Has the same body as the other split commands, with its own caption and Name.
    /// </summary>
    public class CmdPEWY_Div : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "分割批准未建设土地"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdPEWY_Div"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            // Reached only when GApp.g_driverobj is non-null; the call is identical to the others
            // in this file.
            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        public void OnCreate(IApplication hook)
        {

        }

        #endregion
    }

    /// <summary>
    /// Follows the shared pattern of this file: fixed caption and Name, always enabled, and a
    /// guarded go("", true) call.
    /// </summary>
    public class CmdNYDDB_Union : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "合并耕地等别"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdNYDDB_Union"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // Ends the click quietly if the shared GApp.g_driverobj is null.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        public void OnCreate(IApplication hook)
        {

        }

        #endregion
    }

    /// <summary>
    /// Has the same structure as CmdNYDDB_Union, differing only in Caption and Name.
    /// </summary>
    public class CmdNYDJB_Union : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "合并农用地级别"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdNYDJB_Union"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        public void OnCreate(IApplication hook)
        {

        }

        #endregion
    }

    /// <summary>
    /// Has the same structure as the other union commands, with its own caption and Name.
    /// </summary>
    public class CmdPEWY_Union : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "合并批准未建设土地"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdPEWY_Union"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            // Makes the same go call with the same arguments as the other thirteen commands in
            // this file.
            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        public void OnCreate(IApplication hook)
        {

        }

        #endregion
    }

    /// <summary>
    /// Follows the shared pattern of this file, with its own caption and Name, which is kept equal
    /// to the class name.
    /// </summary>
    public class CmdNYDJB_Add : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "新增农用地级别"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdNYDJB_Add"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // If GApp.g_driverobj is null, the click returns before go without informing the user.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        public void OnCreate(IApplication hook)
        {

        }

        #endregion
    }

    /// <summary>
    /// Has the same body as CmdNYDJB_Add; only Caption and Name differ.
    /// </summary>
    public class CmdPEWY_Add : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "新增批准未建设土地"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "CmdPEWY_Add"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            // Runs only with a non-null GApp.g_driverobj, passing the same empty string and true
            // as every command here.
            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        /// <summary>
        /// Empty: no license check or other setup happens at creation.
        /// </summary>
        public void OnCreate(IApplication hook)
        {

        }

        #endregion
    }

}
