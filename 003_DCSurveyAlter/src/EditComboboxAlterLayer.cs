/*
 * Drop-down plugin for choosing the layer that the other-feature change commands act on. The
 * constructor fills the items from OtherFeatureAlterMng.GetAllOtherLyrNames, using each name as
 * both text and value, and selects the first one. The choice lives in the static
 * OtherFeatureAlterMng.m_strCurLyrName, which Value reads back and OtherAlterOper.Init consults.
 */
using Lnd.SurveyAlter;
using MapGIS.GeoDataBase;
using MapGIS.PluginEngine;
using System.Collections.Generic;
namespace DC.SurveyAlter
{
	public class EditComboboxAlterLayer : IEditCombobox, IPlugin
	{
		private ComboBoxItem[] items = null;

		private IApplication m_app = null;

		public string Caption
		{
			get
			{
				return "变更图层选择";
			}
		}

		public string Category
		{
			get
			{
				return "DC.SurveyAlter";
			}
		}

		/// <summary>
		/// Zero when no layer names were found, since items then stays null.
		/// </summary>
		public int DropDownRows
		{
			get
			{
				if (this.items == null)
				{
					return 0;
				}
				return this.items.Length;
			}
		}

		public bool Editable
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

		public bool IsDropDown
		{
			get
			{
				return true;
			}
		}

		public ComboBoxItem[] Items
		{
			get
			{
				return this.items;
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
				return "变更图层选择";
			}
		}

		public string Tooltip
		{
			get
			{
				return "";
			}
		}

		public object Value
		{
			get
			{
				return OtherFeatureAlterMng.m_strCurLyrName;
			}
		}

		public int Width
		{
			get
			{
				return 88;
			}
		}

		public EditComboboxAlterLayer()
		{
			List<string> allLyrNames = OtherFeatureAlterMng.GetAllOtherLyrNames();
			// With no names the selection is left as it was and Items stays null.
			if (allLyrNames != null && allLyrNames.Count > 0)
			{
				int count = allLyrNames.Count;
				this.items = new ComboBoxItem[allLyrNames.Count];
				for (int i = 0; i < count; i++)
				{
					this.items[i] = new ComboBoxItem(allLyrNames[i], allLyrNames[i]);
				}
				//默认第一个
				this.EditValueChanged(this.items[0].value);
			}
		}

		public void EditValueChanged(object value)
		{
			// Non-string values are ignored, leaving the previous selection in place.
			string layer = value as string;
			if (layer != null)
			{
				OtherFeatureAlterMng.m_strCurLyrName = layer;
			}
		}

		public void OnCreate(IApplication hook)
		{
			this.m_app = hook;
		}
	}
}
