namespace PELDEBEX.Client.Entity
{
    partial class ctrlSharing
    {
        private DevExpress.XtraEditors.CheckedListBoxControl m_chkUsersList;
        private DevExpress.XtraEditors.LabelControl m_lbSharingTitle;
        private DevExpress.XtraEditors.SimpleButton m_cmdCheckAll;
        private DevExpress.XtraEditors.SimpleButton m_cmdUncheckAll;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_chkUsersList = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.m_lbSharingTitle = new DevExpress.XtraEditors.LabelControl();
            this.m_cmdCheckAll = new DevExpress.XtraEditors.SimpleButton();
            this.m_cmdUncheckAll = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkUsersList)).BeginInit();
            this.SuspendLayout();
            // 
            // m_chkUsersList
            // 
            this.m_chkUsersList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_chkUsersList.Location = new System.Drawing.Point(14, 36);
            this.m_chkUsersList.MultiColumn = true;
            this.m_chkUsersList.Name = "m_chkUsersList";
            this.m_chkUsersList.Size = new System.Drawing.Size(445, 232);
            this.m_chkUsersList.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.m_chkUsersList.TabIndex = 53;
            // 
            // m_lbSharingTitle
            // 
            this.m_lbSharingTitle.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbSharingTitle.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.m_lbSharingTitle.Location = new System.Drawing.Point(14, 17);
            this.m_lbSharingTitle.Name = "m_lbSharingTitle";
            this.m_lbSharingTitle.Size = new System.Drawing.Size(277, 13);
            this.m_lbSharingTitle.TabIndex = 54;
            this.m_lbSharingTitle.Text = "Choose users to share with";
            // 
            // m_cmdCheckAll
            // 
            this.m_cmdCheckAll.AllowFocus = false;
            this.m_cmdCheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmdCheckAll.Location = new System.Drawing.Point(303, 7);
            this.m_cmdCheckAll.Name = "m_cmdCheckAll";
            this.m_cmdCheckAll.Size = new System.Drawing.Size(75, 23);
            this.m_cmdCheckAll.TabIndex = 55;
            this.m_cmdCheckAll.Text = "Check All";
            // 
            // m_cmdUncheckAll
            // 
            this.m_cmdUncheckAll.AllowFocus = false;
            this.m_cmdUncheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmdUncheckAll.Location = new System.Drawing.Point(384, 7);
            this.m_cmdUncheckAll.Name = "m_cmdUncheckAll";
            this.m_cmdUncheckAll.Size = new System.Drawing.Size(75, 23);
            this.m_cmdUncheckAll.TabIndex = 56;
            this.m_cmdUncheckAll.Text = "Uncheck All";
            // 
            // ctrlSharing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_cmdUncheckAll);
            this.Controls.Add(this.m_cmdCheckAll);
            this.Controls.Add(this.m_lbSharingTitle);
            this.Controls.Add(this.m_chkUsersList);
            this.Name = "ctrlSharing";
            this.Size = new System.Drawing.Size(470, 280);
            ((System.ComponentModel.ISupportInitialize)(this.m_chkUsersList)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
