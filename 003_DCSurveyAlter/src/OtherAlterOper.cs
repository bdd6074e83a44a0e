/*
 * Looks up the change action for the current layer and a command caption, then starts it through
 * the shared driver object.
 */
using DevExpress.XtraEditors;
using Lnd.BaseAlter;
using Lnd.BaseGisOper;
using Lnd.SurveyAlter;
using MapGIS.GeoMap;
namespace DC.SurveyAlter
{
	public class OtherAlterOper
	{
		public static void Init(string strAlterCaption)
		{
			// Returns quietly when there is no driver object, caption or selected layer. A message
			// appears only when the map or the action name cannot be found.
			if (GApp.g_driverobj == null || string.IsNullOrWhiteSpace(strAlterCaption))
			{
				return;
			}
			Map curMap = BaseGlobalOper.lndGetCurMap(null);
			if (curMap == null)
			{
				XtraMessageBox.Show("获取当前地图文档失败");
				return;
			}
			if (string.IsNullOrWhiteSpace(OtherFeatureAlterMng.m_strCurLyrName))
			{
				return;
			}
			string strAlterActName = OtherFeatureAlterMng.GetAlterActNameByLyrAndName(OtherFeatureAlterMng.m_strCurLyrName, strAlterCaption);
			if (string.IsNullOrWhiteSpace(strAlterActName))
			{
				XtraMessageBox.Show("未找到当前变更类型的动作名称!");
				return;
			}
			GApp.g_driverobj.go(strAlterActName, true);
		}
	}
}
