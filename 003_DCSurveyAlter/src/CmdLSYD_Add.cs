/*
 * Plugin command whose click hands control to the shared driver object's go method. It does
 * nothing when GApp.g_driverobj has not been set. The other properties are fixed values for the
 * host's menu.
 */
using Lnd.BaseAlter;
using Lnd.SurveyAlter;
using MapGIS.PluginEngine;
using System.Drawing;
namespace DC.SurveyAlter
{
	public class CmdLSYD_Add : ICommand, IPlugin
	{
		public Bitmap Bitmap
		{
			get
			{
				return null;
			}
		}

		public string Caption
		{
			get
			{
				return "新增临时用地";
			}
		}

		public string Category
		{
			get
			{
				return "DC.SurveyAlter";
			}
		}

		public bool Checked
		{
			get
			{
				return false;
			}
		}

		public bool Enabled
		{
			get
			{
				return true;
			}
		}

		public string Message
		{
			get
			{
				return "";
			}
		}

		public string Name
		{
			get
			{
				return "CmdLSYD_Add";
			}
		}

		public string Tooltip
		{
			get
			{
				return "";
			}
		}

		public void OnClick()
		{
			// The driver object is a shared global; while it is null the click is ignored.
			if (GApp.g_driverobj == null)
			{
				return;
			}
			GApp.g_driverobj.go("", true);
		}

		public void OnCreate(IApplication hook)
		{
		}
	}
}
