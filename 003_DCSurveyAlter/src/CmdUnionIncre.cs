/*
 * This command performs an incremental merge. It opens the FormCompoUnion dialog modally and
 * disposes it after the user closes it; all merge work happens inside that form.
 */
using MapGIS.PluginEngine;
using Lnd.SurveyAlter;
using Lnd.BaseOper;
using Lnd.BaseGisOper;


namespace DC.SurveyAlter
{
    public class CmdUnionIncre : ICommand
    {
        #region Member
        /// <summary>
        /// Kept from OnCreate when the host passes one; OnClick does not read it.
        /// </summary>
        private IApplication hk;//IApplication对象，引用
        #endregion

        #region ICommand
        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "增量合并"; }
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

        public string Name
        {
            get { return "CmdUnionIncre"; }
        }

        public string Tooltip
        {
            get { return "增量合并"; }
        }

        public string Message
        {
            get { return ""; }
        }

        public void OnClick()
        {
            FormCompoUnion unionForm = new FormCompoUnion();
            // ShowDialog blocks until the form closes, so Dispose runs only after the merge form
            // is finished.
            unionForm.ShowDialog();

            unionForm.Dispose();
        }

        public void OnCreate(IApplication hook)
        {
            if (hook != null)
            {
                this.hk = hook;
            }
        }
        #endregion
    }
}
