using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MiteRen.RESTApi.v5;

namespace SOPToSOE
{
    /// <summary>
    /// Lists the SOE sites, one row each with name and description. SiteId holds the SiteID chosen
    /// with OK, or -1 when the dialog is cancelled or closed.
    /// </summary>
    public partial class frmSiteSelection : Form
    {
        public int SiteId { get; private set; }

        public frmSiteSelection(List<CRACResponse.SiteResponse> sites)
        {
            InitializeComponent();
            this.SiteId = -1;
            foreach (CRACResponse.SiteResponse site in sites)
            {
                ListViewItem item = new ListViewItem(new[] { site.Name, site.Description });
                item.Tag = site.SiteID;
                this.lvSites.Items.Add(item);
            }
            if (this.lvSites.Items.Count > 0)
                this.lvSites.Items[0].Selected = true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.lvSites.SelectedItems.Count > 0)
                this.SiteId = (int)this.lvSites.SelectedItems[0].Tag;
        }
    }
}
