/*
 * Plugin command that forwards its caption to OtherAlterOper.Init. Init finds the change action
 * matching the current layer and this caption, then runs it.
 */
using MapGIS.PluginEngine;
using System.Drawing;
namespace DC.SurveyAlter
{
	public class CmdOther_Union : ICommand, IPlugin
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
				return "合并";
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
				return "CmdOther_Union";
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
			// The action is chosen by the caption string, so Caption must match the action table.
			OtherAlterOper.Init(this.Caption);
		}

		public void OnCreate(IApplication hook)
		{
		}
	}
}
