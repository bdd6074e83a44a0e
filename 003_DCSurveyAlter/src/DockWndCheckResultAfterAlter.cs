/*
 * Dock window plugin that hosts a UserControlChkRstListAfterAlter panel docked at the bottom. The
 * control is created in OnCreate, so ChildHWND returns null until the host has called OnCreate.
 * OnDestroy asks the control to release what it holds through ReleaseSfcls.
 */
using Lnd.SurveyAlter;
using MapGIS.PluginEngine;
using System.Drawing;
using System.Windows.Forms;
namespace DC.SurveyAlter
{
	public class DockWndCheckResultAfterAlter : IDockWindow, IPlugin
	{
		public UserControlChkRstListAfterAlter UserCtrlChkList;
		public IApplication m_app = null;
		public static string m_strTableList = "";
		public static string m_strConnection = "";
		public static string[] m_strTbls;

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
				return "变更后检查结果";
			}
		}

		public Control ChildHWND
		{
			get
			{
				return this.UserCtrlChkList;
			}
		}

		public DockingStyle DefaultDock
		{
			get
			{
				return DockingStyle.Bottom;
			}
		}

		public bool InitCreate
		{
			get
			{
				return true;
			}
		}

		public string Name
		{
			get
			{
				return "DockWndCheckResultAfterAlter";
			}
		}

		public void OnActive(bool isActive)
		{
		}

		public void OnCreate(IApplication hook)
		{
			this.UserCtrlChkList = new UserControlChkRstListAfterAlter();
			this.m_app = hook;
		}

		public void OnDestroy()
		{
			if (this.UserCtrlChkList != null)
			{
				// Guarded because OnDestroy can run on an instance whose control was never
				// created.
				this.UserCtrlChkList.ReleaseSfcls();
			}
		}
	}
}
