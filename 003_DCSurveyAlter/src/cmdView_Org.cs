/*
 * Plugin command that switches the change manager to its GoOrg view when GApp.g_ctrlAlter and
 * GApp.g_alterManageObj are both set.
 */
using Lnd.BaseAlter;
using Lnd.SurveyAlter;
using MapGIS.PluginEngine;
using System.Drawing;
namespace DC.SurveyAlter
{
	public class cmdView_Org : ICommand, IPlugin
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
				return "原始状态";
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
		/// The host knows this command as cmdOrgView, the value of Name, rather than by its class
		/// name.
		/// </summary>
		public string Name
		{
			get
			{
				return "cmdOrgView";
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
			GApp.g_alterManageObj.GoOrg();
		}

		public void OnCreate(IApplication hook)
		{
		}
	}
}
