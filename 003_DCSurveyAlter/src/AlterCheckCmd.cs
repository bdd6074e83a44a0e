/*
 * Checks one named layer for changes and reports the result. Check requires that both that layer
 * and the 地类图斑 layer exist and hold features, asks the user to confirm, then runs
 * OtherAlterChecker on a worker thread behind a progress dialog. The worker leaves its status
 * code, result table and ID lists in fields, and Check reads them once the dialog closes.
 */
using DevExpress.XtraEditors;
using Lnd.BaseOper;
using Lnd.SurveyAlter;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
namespace DC.SurveyAlter
{
	public class AlterCheckCmd
	{
		protected string strLyrName = "";

		protected DataTable dataTblRes = null;

		protected Dictionary<string, List<long>> dicLyrOids = null;

		/// <summary>
		/// Starts at -1, the same code CheckAlterInfo returns for a cancelled run, until
		/// threadCheck assigns it.
		/// </summary>
		private int resFlg = -1;

		public AlterCheckCmd()
		{
		}

		public void Check()
		{
			if (!this.LayerCheck())
			{
				return;
			}
			int retFlg = this.CheckAlterInfo();
			// -1 means the user declined or the dialog did not close with OK. A result of 1 opens
			// the result form only when the table has rows.
			if (retFlg == -1)
			{
				return;
			}
			if (retFlg == 0)
			{
				XtraMessageBox.Show("检查失败!");
				return;
			}
			if (retFlg == 2)
			{
				XtraMessageBox.Show(string.Format("检查完毕,当前{0}图层内不存在发生变更的地类图斑", this.strLyrName));
				return;
			}
			if (retFlg == 1)
			{
				if (this.dataTblRes == null || this.dataTblRes.Rows.Count == 0)
				{
					XtraMessageBox.Show("检查失败!");
					return;
				}
				Form_OtherAltCheck checkForm = new Form_OtherAltCheck();
				checkForm.Init(this.strLyrName, this.dataTblRes, this.dicLyrOids);
				checkForm.ShowDialog();
			}
		}

		public bool LayerCheck()
		{
			MapGIS.GeoDataBase.SFeatureCls sfc = Lnd.BaseGisOper.BaseGlobalOper.lndMapCurGetSfcls(this.strLyrName);
			if (sfc == null || sfc.Count == 0)
			{
				XtraMessageBox.Show(string.Format("{0}图层不存在或者为空!", this.strLyrName));
				return false;
			}
			sfc = Lnd.BaseGisOper.BaseGlobalOper.lndMapCurGetSfcls("地类图斑");
			if (sfc == null || sfc.Count == 0)
			{
				XtraMessageBox.Show(string.Format("{0}图层不存在或者为空!", "地类图斑"));
				return false;
			}
			return true;
		}

		public int CheckAlterInfo()
		{
			if (XtraMessageBox.Show(string.Format("是否开始对{0}图层进行检查？", this.strLyrName), "询问", MessageBoxButtons.YesNo) == DialogResult.No)
			{
				return -1;
			}
			FormProgress fmProgress = new FormProgress("其他要素变更检查", new Thread(new ParameterizedThreadStart(this.threadCheck)), null);
			if (fmProgress.ShowDialog() != DialogResult.OK)
			{
				return -1;
			}
			return this.resFlg;
		}

		private void threadCheck(object obj)
		{
			FormProgress.SetTipInfo(string.Format("正在执行变更检查,图层:{0}", this.strLyrName));
			OtherAlterChecker checker = new OtherAlterChecker();
			// The out arguments fill the fields that Check later passes to Form_OtherAltCheck.
			this.resFlg = checker.Check(this.strLyrName, out this.dataTblRes, out this.dicLyrOids, 1E-05);
		}
	}
}
