/*
 * Plugin command that calls GoAlterCur on the change manager when both GApp.g_ctrlAlter and
 * GApp.g_alterManageObj are set. Otherwise the click does nothing.
 */
using Lnd.BaseAlter;
using Lnd.SurveyAlter;
using MapGIS.PluginEngine;
using System.Drawing;
namespace DC.SurveyAlter
{
	public class cmdView_Act : ICommand, IPlugin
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
				return "变更视图_任意动作时点视图";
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

		/// <summary>
		/// The host identifies this command by the Name value cmdActView, not by the class name.
		/// </summary>
		public string Name
		{
			get
			{
				return "cmdActView";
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
			if (GApp.g_ctrlAlter == null || GApp.g_alterManageObj == null)
			{
				return;
			}
			GApp.g_alterManageObj.GoAlterCur();
		}

		public void OnCreate(IApplication hook)
		{
		}
	}
}
