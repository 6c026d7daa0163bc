namespace LINQtoLDAPDemo_Winform.Views
{
    partial class frmGroupMembers
    {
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblGroup = new System.Windows.Forms.Label();
            this.cboGroups = new System.Windows.Forms.ComboBox();
            this.lbNonMembers = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lbMembers = new System.Windows.Forms.ListBox();
            this.lnkPrev = new System.Windows.Forms.LinkLabel();
            this.txtCurrentNonMemberPage = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblTotalNonMemberPages = new System.Windows.Forms.Label();
            this.lnkNext = new System.Windows.Forms.LinkLabel();
            this.lnkPrevMemberPage = new System.Windows.Forms.LinkLabel();
            this.txtCurrentMemberPage = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblTotalMemberPages = new System.Windows.Forms.Label();
            this.lnkNextMemberPage = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lblGroup
            // 
            this.lblGroup.AutoSize = true;
            this.lblGroup.Location = new System.Drawing.Point(8, 11);
            this.lblGroup.Name = "lblGroup";
            this.lblGroup.Size = new System.Drawing.Size(40, 13);
            this.lblGroup.Text = "Group";
            // 
            // cboGroups
            // 
            this.cboGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGroups.Location = new System.Drawing.Point(56, 8);
            this.cboGroups.Name = "cboGroups";
            this.cboGroups.Size = new System.Drawing.Size(250, 21);
            // 
            // lbNonMembers
            // 
            this.lbNonMembers.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbNonMembers.Location = new System.Drawing.Point(8, 40);
            this.lbNonMembers.Name = "lbNonMembers";
            this.lbNonMembers.Size = new System.Drawing.Size(240, 280);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(260, 140);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(64, 23);
            this.btnAdd.Text = ">>";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(260, 170);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(64, 23);
            this.btnRemove.Text = "<<";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lbMembers
            // 
            this.lbMembers.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbMembers.Location = new System.Drawing.Point(336, 40);
            this.lbMembers.Name = "lbMembers";
            this.lbMembers.Size = new System.Drawing.Size(240, 280);
            // 
            // lnkPrev
            // 
            this.lnkPrev.AutoSize = true;
            this.lnkPrev.Location = new System.Drawing.Point(40, 331);
            this.lnkPrev.Name = "lnkPrev";
            this.lnkPrev.Size = new System.Drawing.Size(20, 13);
            this.lnkPrev.Text = "<";
            this.lnkPrev.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPrev_LinkClicked);
            // 
            // txtCurrentNonMemberPage
            // 
            this.txtCurrentNonMemberPage.Location = new System.Drawing.Point(64, 328);
            this.txtCurrentNonMemberPage.Name = "txtCurrentNonMemberPage";
            this.txtCurrentNonMemberPage.Size = new System.Drawing.Size(40, 20);
            this.txtCurrentNonMemberPage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCurrentNonMemberPage_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(108, 331);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 13);
            this.label1.Text = "of";
            // 
            // lblTotalNonMemberPages
            // 
            this.lblTotalNonMemberPages.AutoSize = true;
            this.lblTotalNonMemberPages.Location = new System.Drawing.Point(128, 331);
            this.lblTotalNonMemberPages.Name = "lblTotalNonMemberPages";
            this.lblTotalNonMemberPages.Size = new System.Drawing.Size(30, 13);
            // 
            // lnkNext
            // 
            this.lnkNext.AutoSize = true;
            this.lnkNext.Location = new System.Drawing.Point(164, 331);
            this.lnkNext.Name = "lnkNext";
            this.lnkNext.Size = new System.Drawing.Size(20, 13);
            this.lnkNext.Text = ">";
            this.lnkNext.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkNext_LinkClicked);
            // 
            // lnkPrevMemberPage
            // 
            this.lnkPrevMemberPage.AutoSize = true;
            this.lnkPrevMemberPage.Location = new System.Drawing.Point(368, 331);
            this.lnkPrevMemberPage.Name = "lnkPrevMemberPage";
            this.lnkPrevMemberPage.Size = new System.Drawing.Size(20, 13);
            this.lnkPrevMemberPage.Text = "<";
            this.lnkPrevMemberPage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPrevMemberPage_LinkClicked);
            // 
            // txtCurrentMemberPage
            // 
            this.txtCurrentMemberPage.Location = new System.Drawing.Point(392, 328);
            this.txtCurrentMemberPage.Name = "txtCurrentMemberPage";
            this.txtCurrentMemberPage.Size = new System.Drawing.Size(40, 20);
            this.txtCurrentMemberPage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCurrentMemberPage_KeyDown);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(436, 331);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(16, 13);
            this.label3.Text = "of";
            // 
            // lblTotalMemberPages
            // 
            this.lblTotalMemberPages.AutoSize = true;
            this.lblTotalMemberPages.Location = new System.Drawing.Point(456, 331);
            this.lblTotalMemberPages.Name = "lblTotalMemberPages";
            this.lblTotalMemberPages.Size = new System.Drawing.Size(30, 13);
            // 
            // lnkNextMemberPage
            // 
            this.lnkNextMemberPage.AutoSize = true;
            this.lnkNextMemberPage.Location = new System.Drawing.Point(492, 331);
            this.lnkNextMemberPage.Name = "lnkNextMemberPage";
            this.lnkNextMemberPage.Size = new System.Drawing.Size(20, 13);
            this.lnkNextMemberPage.Text = ">";
            this.lnkNextMemberPage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkNextMemberPage_LinkClicked);
            // 
            // frmGroupMembers
            // 
            this.ClientSize = new System.Drawing.Size(584, 361);
            this.Controls.Add(this.lblGroup);
            this.Controls.Add(this.cboGroups);
            this.Controls.Add(this.lbNonMembers);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.lbMembers);
            this.Controls.Add(this.lnkPrev);
            this.Controls.Add(this.txtCurrentNonMemberPage);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblTotalNonMemberPages);
            this.Controls.Add(this.lnkNext);
            this.Controls.Add(this.lnkPrevMemberPage);
            this.Controls.Add(this.txtCurrentMemberPage);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblTotalMemberPages);
            this.Controls.Add(this.lnkNextMemberPage);
            this.Name = "frmGroupMembers";
            this.Text = "Group Members";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblGroup;
        private System.Windows.Forms.ComboBox cboGroups;
        private System.Windows.Forms.ListBox lbNonMembers;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.ListBox lbMembers;
        private System.Windows.Forms.LinkLabel lnkPrev;
        private System.Windows.Forms.TextBox txtCurrentNonMemberPage;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblTotalNonMemberPages;
        private System.Windows.Forms.LinkLabel lnkNext;
        private System.Windows.Forms.LinkLabel lnkPrevMemberPage;
        private System.Windows.Forms.TextBox txtCurrentMemberPage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblTotalMemberPages;
        private System.Windows.Forms.LinkLabel lnkNextMemberPage;
    }
}
