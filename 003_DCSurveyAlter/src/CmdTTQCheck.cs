/*
 * Plugin command that runs the AlterCheckCmd change check on the 推土区 layer. Its other properties
 * are constant values for the host.
 */
using Lnd.SurveyAlter;
using MapGIS.PluginEngine;
using System.Drawing;
namespace DC.SurveyAlter
{
	public class CmdTTQCheck : AlterCheckCmd, ICommand, IPlugin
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
				return "推土区变更检查";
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
				return "CmdTTQCheck";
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
			// Set before Check because the layer test, the prompt and the worker thread all read
			// strLyrName.
			this.strLyrName = "推土区";
			this.Check();
		}

		public void OnCreate(IApplication hook)
		{
			// Calls the AlterCommonOper licence check when the host creates the command.
			AlterCommonOper.LndSurveyAlterSysIsLicense();
		}
	}
}
