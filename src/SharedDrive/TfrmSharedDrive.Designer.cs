using System;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace SharedDrive
{
    partial class TfrmSharedDrive
    {
        public System.Windows.Forms.Timer tmrStartUp;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Panel pnlRight;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.ListView lvSharedDrive;
        private System.Windows.Forms.TreeView tvSharedDrive;
        private System.Windows.Forms.ImageList ilExplorerFiles;
        private System.Windows.Forms.ImageList iltvSharedDrive;
        private System.Windows.Forms.Panel pnlSharedDrive;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSharedDrive;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCut;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPaste;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDel;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRename;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewFolder;
        private System.Windows.Forms.Panel pnlSharedDriveCurFolder;
        private System.Windows.Forms.PictureBox pictureBoxCurFolder;
        private System.Windows.Forms.Label lblCurPath;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTray;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClose;
        private System.Windows.Forms.NotifyIcon SharedDriveTray;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpen;
        private System.Windows.Forms.Timer tmrClose;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCloseAndReset;
        private System.Windows.Forms.Timer tmrUpdate;
        private System.Windows.Forms.Timer tmrPaste;
        private System.Windows.Forms.Timer tmrAutoClose;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemProperties;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFind;
        private System.Windows.Forms.ToolStrip toolStripTV;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddTV;
        private System.Windows.Forms.ToolStripButton toolStripButtonRmvTV;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton toolStripButtonLockAllTV;
        private System.Windows.Forms.ToolStrip toolStripLV;
        private System.Windows.Forms.ToolStripButton toolStripButtonCopyLV;
        private System.Windows.Forms.ToolStripButton toolStripButtonCutLV;
        private System.Windows.Forms.ToolStripButton toolStripButtonPasteLV;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemoveLV;
        private System.Windows.Forms.ToolStripButton toolStripButtonRenameLV;
        private System.Windows.Forms.ToolStripButton toolStripButtonNewFolderLV;
        private System.Windows.Forms.ToolStripButton toolStripButtonImportTV;
        private System.Windows.Forms.Timer tmrChkButtons;
        private System.Windows.Forms.Timer tmrOnNotify;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownMenu;
        private System.Windows.Forms.ToolStripMenuItem btnFacebook;
        private System.Windows.Forms.ToolStripMenuItem btnTwitter;
        private System.Windows.Forms.ToolStripMenuItem btnNews;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem tbbtnHelp;
        private System.Windows.Forms.ToolStripMenuItem tbbtnSupport;
        private System.Windows.Forms.ToolStripMenuItem tbbtnAbout;
        private System.Windows.Forms.ToolStripSeparator tbsepChkUpdate;
        private System.Windows.Forms.ToolStripMenuItem tbbtnChkUpdate;
        private System.Windows.Forms.ToolStripSeparator tbsepFunc1;
        private System.Windows.Forms.ToolStripMenuItem toolStripButtonSettings;
        private System.Windows.Forms.ToolStripMenuItem toolStripButtonServiceStart;
        private System.Windows.Forms.ToolStripMenuItem toolStripButtonServiceStop;
        private System.Windows.Forms.ToolStripButton btnClose;
        private System.Windows.Forms.ToolStripButton btnMaximize;
        private System.Windows.Forms.ToolStripButton btnMinimize;
        private System.Windows.Forms.ToolStripSeparator tsSepSystem;
        private System.Windows.Forms.ToolStripButton tbbtnRunAsAdmin;
        private System.Windows.Forms.ToolStripButton tbbtnUpdate;
        private System.Windows.Forms.ToolStripButton btnReg;
        private System.Windows.Forms.ToolStripLabel lblTitle;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.ToolStripMenuItem tbbtnDSGVO;
        private System.Windows.Forms.ToolStripButton toolStripButtonUnLock;
        private System.Windows.Forms.ToolStripButton toolStripButtonLock;
        private System.Windows.Forms.ToolStripButton toolStripButtonChgPass;
        private System.Windows.Forms.ToolStripDropDownButton toolStripButtonAdd;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddFiles;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddFolder;
        private System.Windows.Forms.ToolStripButton toolStripButtonNewFileLV;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewFile;
        private System.Windows.Forms.ToolStripButton tbbtnRunAsUser;
        private System.Windows.Forms.Button btnCancelProgress;
        private System.Windows.Forms.ProgressBar pbCur;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAutostart;
        private System.Windows.Forms.ImageList iltvSharedDriveMain;
        private System.Windows.Forms.ToolStripButton tbSharedDriveRestore;
        private System.Windows.Forms.ToolStripButton tbSharedDriveReset;
        private System.Windows.Forms.Panel pnlMain;

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DoDestroy();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TfrmSharedDrive));
            this.tmrStartUp = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlTop = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnFacebook = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTwitter = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNews = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbtnHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tbbtnSupport = new System.Windows.Forms.ToolStripMenuItem();
            this.tbbtnAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tbbtnDSGVO = new System.Windows.Forms.ToolStripMenuItem();
            this.tbsepChkUpdate = new System.Windows.Forms.ToolStripSeparator();
            this.tbbtnChkUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.tbsepFunc1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonServiceStart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonServiceStop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemAutostart = new System.Windows.Forms.ToolStripMenuItem();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.btnMaximize = new System.Windows.Forms.ToolStripButton();
            this.btnMinimize = new System.Windows.Forms.ToolStripButton();
            this.tsSepSystem = new System.Windows.Forms.ToolStripSeparator();
            this.tbbtnRunAsUser = new System.Windows.Forms.ToolStripButton();
            this.tbbtnRunAsAdmin = new System.Windows.Forms.ToolStripButton();
            this.tbbtnUpdate = new System.Windows.Forms.ToolStripButton();
            this.btnReg = new System.Windows.Forms.ToolStripButton();
            this.lblTitle = new System.Windows.Forms.ToolStripLabel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.toolStripLV = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonCopyLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCutLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPasteLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRemoveLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRenameLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNewFileLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNewFolderLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemAddFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.lvSharedDrive = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripSharedDrive = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemDel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRename = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNewFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNewFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemFind = new System.Windows.Forms.ToolStripMenuItem();
            this.ilExplorerFiles = new System.Windows.Forms.ImageList(this.components);
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.toolStripTV = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAddTV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonImportTV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRmvTV = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonUnLock = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLock = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLockAllTV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonChgPass = new System.Windows.Forms.ToolStripButton();
            this.tbSharedDriveRestore = new System.Windows.Forms.ToolStripButton();
            this.tbSharedDriveReset = new System.Windows.Forms.ToolStripButton();
            this.tvSharedDrive = new System.Windows.Forms.TreeView();
            this.iltvSharedDrive = new System.Windows.Forms.ImageList(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.pnlSharedDrive = new System.Windows.Forms.Panel();
            this.pbCur = new System.Windows.Forms.ProgressBar();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.pnlSharedDriveCurFolder = new System.Windows.Forms.Panel();
            this.pictureBoxCurFolder = new System.Windows.Forms.PictureBox();
            this.lblCurPath = new System.Windows.Forms.Label();
            this.contextMenuStripTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCloseAndReset = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.SharedDriveTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.tmrClose = new System.Windows.Forms.Timer(this.components);
            this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
            this.tmrPaste = new System.Windows.Forms.Timer(this.components);
            this.tmrAutoClose = new System.Windows.Forms.Timer(this.components);
            this.tmrChkButtons = new System.Windows.Forms.Timer(this.components);
            this.tmrOnNotify = new System.Windows.Forms.Timer(this.components);
            this.btnCancelProgress = new System.Windows.Forms.Button();
            this.iltvSharedDriveMain = new System.Windows.Forms.ImageList(this.components);
            this.pnlTop.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlRight.SuspendLayout();
            this.toolStripLV.SuspendLayout();
            this.contextMenuStripSharedDrive.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.toolStripTV.SuspendLayout();
            this.pnlSharedDrive.SuspendLayout();
            this.pnlSharedDriveCurFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCurFolder)).BeginInit();
            this.contextMenuStripTray.SuspendLayout();
            this.SuspendLayout();
            // 
            // tmrStartUp
            // 
            this.tmrStartUp.Tick += new System.EventHandler(this.tmrStartUp_Tick);
            // 
            // pnlTop
            // 
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnlTop.Controls.Add(this.toolStrip);
            this.pnlTop.Name = "pnlTop";
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.toolStrip.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownMenu,
            this.btnClose,
            this.btnMaximize,
            this.btnMinimize,
            this.tsSepSystem,
            this.tbbtnRunAsUser,
            this.tbbtnRunAsAdmin,
            this.tbbtnUpdate,
            this.btnReg,
            this.lblTitle});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseDoubleClick);
            this.toolStrip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseDown);
            this.toolStrip.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseMove);
            // 
            // toolStripDropDownMenu
            // 
            this.toolStripDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.toolStripDropDownMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFacebook,
            this.btnTwitter,
            this.btnNews,
            this.toolStripSeparator12,
            this.tbbtnHelp,
            this.tbbtnSupport,
            this.tbbtnAbout,
            this.tbbtnDSGVO,
            this.tbsepChkUpdate,
            this.tbbtnChkUpdate,
            this.tbsepFunc1,
            this.toolStripButtonSettings,
            this.toolStripButtonServiceStart,
            this.toolStripButtonServiceStop,
            this.toolStripSeparator1,
            this.toolStripMenuItemAutostart});
            resources.ApplyResources(this.toolStripDropDownMenu, "toolStripDropDownMenu");
            this.toolStripDropDownMenu.Name = "toolStripDropDownMenu";
            // 
            // btnFacebook
            // 
            resources.ApplyResources(this.btnFacebook, "btnFacebook");
            this.btnFacebook.Name = "btnFacebook";
            this.btnFacebook.Click += new System.EventHandler(this.btnFacebook_Click);
            // 
            // btnTwitter
            // 
            resources.ApplyResources(this.btnTwitter, "btnTwitter");
            this.btnTwitter.Name = "btnTwitter";
            this.btnTwitter.Click += new System.EventHandler(this.btnTwitter_Click);
            // 
            // btnNews
            // 
            resources.ApplyResources(this.btnNews, "btnNews");
            this.btnNews.Name = "btnNews";
            this.btnNews.Click += new System.EventHandler(this.btnNews_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // tbbtnHelp
            // 
            resources.ApplyResources(this.tbbtnHelp, "tbbtnHelp");
            this.tbbtnHelp.Name = "tbbtnHelp";
            this.tbbtnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // tbbtnSupport
            // 
            resources.ApplyResources(this.tbbtnSupport, "tbbtnSupport");
            this.tbbtnSupport.Name = "tbbtnSupport";
            this.tbbtnSupport.Click += new System.EventHandler(this.tbbtnSupport_Click);
            // 
            // tbbtnAbout
            // 
            resources.ApplyResources(this.tbbtnAbout, "tbbtnAbout");
            this.tbbtnAbout.Name = "tbbtnAbout";
            this.tbbtnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // tbbtnDSGVO
            // 
            resources.ApplyResources(this.tbbtnDSGVO, "tbbtnDSGVO");
            this.tbbtnDSGVO.Name = "tbbtnDSGVO";
            this.tbbtnDSGVO.Click += new System.EventHandler(this.tbbtnDSGVO_Click);
            // 
            // tbsepChkUpdate
            // 
            this.tbsepChkUpdate.Name = "tbsepChkUpdate";
            resources.ApplyResources(this.tbsepChkUpdate, "tbsepChkUpdate");
            // 
            // tbbtnChkUpdate
            // 
            resources.ApplyResources(this.tbbtnChkUpdate, "tbbtnChkUpdate");
            this.tbbtnChkUpdate.Name = "tbbtnChkUpdate";
            this.tbbtnChkUpdate.Click += new System.EventHandler(this.btnChkUpdate_Click);
            // 
            // tbsepFunc1
            // 
            this.tbsepFunc1.Name = "tbsepFunc1";
            resources.ApplyResources(this.tbsepFunc1, "tbsepFunc1");
            // 
            // toolStripButtonSettings
            // 
            resources.ApplyResources(this.toolStripButtonSettings, "toolStripButtonSettings");
            this.toolStripButtonSettings.Name = "toolStripButtonSettings";
            this.toolStripButtonSettings.Click += new System.EventHandler(this.toolStripButtonSettings_Click);
            // 
            // toolStripButtonServiceStart
            // 
            resources.ApplyResources(this.toolStripButtonServiceStart, "toolStripButtonServiceStart");
            this.toolStripButtonServiceStart.Name = "toolStripButtonServiceStart";
            this.toolStripButtonServiceStart.Click += new System.EventHandler(this.toolStripButtonService_Click);
            // 
            // toolStripButtonServiceStop
            // 
            resources.ApplyResources(this.toolStripButtonServiceStop, "toolStripButtonServiceStop");
            this.toolStripButtonServiceStop.Name = "toolStripButtonServiceStop";
            this.toolStripButtonServiceStop.Click += new System.EventHandler(this.toolStripButtonService_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripMenuItemAutostart
            // 
            resources.ApplyResources(this.toolStripMenuItemAutostart, "toolStripMenuItemAutostart");
            this.toolStripMenuItemAutostart.Name = "toolStripMenuItemAutostart";
            this.toolStripMenuItemAutostart.Click += new System.EventHandler(this.toolStripMenuItemAutostart_Click);
            // 
            // btnClose
            // 
            this.btnClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnClose.AutoToolTip = false;
            this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnMaximize
            // 
            this.btnMaximize.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnMaximize.AutoToolTip = false;
            this.btnMaximize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnMaximize, "btnMaximize");
            this.btnMaximize.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnMaximize.Name = "btnMaximize";
            this.btnMaximize.Click += new System.EventHandler(this.btnMaximize_Click);
            // 
            // btnMinimize
            // 
            this.btnMinimize.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnMinimize.AutoToolTip = false;
            this.btnMinimize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnMinimize, "btnMinimize");
            this.btnMinimize.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // tsSepSystem
            // 
            this.tsSepSystem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.tsSepSystem, "tsSepSystem");
            this.tsSepSystem.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tsSepSystem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tsSepSystem.Name = "tsSepSystem";
            // 
            // tbbtnRunAsUser
            // 
            this.tbbtnRunAsUser.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tbbtnRunAsUser.BackColor = System.Drawing.Color.Transparent;
            this.tbbtnRunAsUser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbbtnRunAsUser, "tbbtnRunAsUser");
            this.tbbtnRunAsUser.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.tbbtnRunAsUser.Name = "tbbtnRunAsUser";
            this.tbbtnRunAsUser.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.tbbtnRunAsUser.Click += new System.EventHandler(this.tbbtnRunAsUser_Click);
            // 
            // tbbtnRunAsAdmin
            // 
            this.tbbtnRunAsAdmin.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tbbtnRunAsAdmin.BackColor = System.Drawing.Color.Transparent;
            this.tbbtnRunAsAdmin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbbtnRunAsAdmin, "tbbtnRunAsAdmin");
            this.tbbtnRunAsAdmin.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.tbbtnRunAsAdmin.Name = "tbbtnRunAsAdmin";
            this.tbbtnRunAsAdmin.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.tbbtnRunAsAdmin.Click += new System.EventHandler(this.btnAdminCall_Click);
            // 
            // tbbtnUpdate
            // 
            this.tbbtnUpdate.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tbbtnUpdate.BackColor = System.Drawing.Color.Transparent;
            this.tbbtnUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbbtnUpdate, "tbbtnUpdate");
            this.tbbtnUpdate.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.tbbtnUpdate.Name = "tbbtnUpdate";
            this.tbbtnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnReg
            // 
            this.btnReg.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnReg.BackColor = System.Drawing.Color.Transparent;
            this.btnReg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnReg, "btnReg");
            this.btnReg.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.btnReg.Name = "btnReg";
            this.btnReg.Click += new System.EventHandler(this.btnReg_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblTitle.Name = "lblTitle";
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseMove);
            this.lblTitle.DoubleClick += new System.EventHandler(this.lblTitle_DoubleClick);
            this.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseDown);
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Controls.Add(this.pnlRight);
            this.pnlMain.Controls.Add(this.splitter1);
            this.pnlMain.Controls.Add(this.pnlLeft);
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlRight
            // 
            this.pnlRight.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlRight.Controls.Add(this.toolStripLV);
            this.pnlRight.Controls.Add(this.lvSharedDrive);
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.pnlRight.Name = "pnlRight";
            // 
            // toolStripLV
            // 
            this.toolStripLV.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.toolStripLV, "toolStripLV");
            this.toolStripLV.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripLV.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripLV.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCopyLV,
            this.toolStripButtonCutLV,
            this.toolStripButtonPasteLV,
            this.toolStripSeparator9,
            this.toolStripButtonRemoveLV,
            this.toolStripButtonRenameLV,
            this.toolStripButtonNewFileLV,
            this.toolStripButtonNewFolderLV,
            this.toolStripButtonAdd});
            this.toolStripLV.Name = "toolStripLV";
            // 
            // toolStripButtonCopyLV
            // 
            this.toolStripButtonCopyLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCopyLV, "toolStripButtonCopyLV");
            this.toolStripButtonCopyLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonCopyLV.Name = "toolStripButtonCopyLV";
            this.toolStripButtonCopyLV.Click += new System.EventHandler(this.toolStripButtonCopy_Click);
            // 
            // toolStripButtonCutLV
            // 
            this.toolStripButtonCutLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCutLV, "toolStripButtonCutLV");
            this.toolStripButtonCutLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonCutLV.Name = "toolStripButtonCutLV";
            this.toolStripButtonCutLV.Click += new System.EventHandler(this.toolStripButtonCut_Click);
            // 
            // toolStripButtonPasteLV
            // 
            this.toolStripButtonPasteLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPasteLV, "toolStripButtonPasteLV");
            this.toolStripButtonPasteLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonPasteLV.Name = "toolStripButtonPasteLV";
            this.toolStripButtonPasteLV.Click += new System.EventHandler(this.toolStripButtonPaste_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // toolStripButtonRemoveLV
            // 
            this.toolStripButtonRemoveLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRemoveLV, "toolStripButtonRemoveLV");
            this.toolStripButtonRemoveLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonRemoveLV.Name = "toolStripButtonRemoveLV";
            this.toolStripButtonRemoveLV.Click += new System.EventHandler(this.toolStripButtonRemove_Click);
            // 
            // toolStripButtonRenameLV
            // 
            this.toolStripButtonRenameLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRenameLV, "toolStripButtonRenameLV");
            this.toolStripButtonRenameLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonRenameLV.Name = "toolStripButtonRenameLV";
            this.toolStripButtonRenameLV.Click += new System.EventHandler(this.toolStripButtonRename_Click);
            // 
            // toolStripButtonNewFileLV
            // 
            this.toolStripButtonNewFileLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNewFileLV, "toolStripButtonNewFileLV");
            this.toolStripButtonNewFileLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonNewFileLV.Name = "toolStripButtonNewFileLV";
            this.toolStripButtonNewFileLV.Click += new System.EventHandler(this.toolStripButtonNewFileLV_Click);
            // 
            // toolStripButtonNewFolderLV
            // 
            this.toolStripButtonNewFolderLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNewFolderLV, "toolStripButtonNewFolderLV");
            this.toolStripButtonNewFolderLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonNewFolderLV.Name = "toolStripButtonNewFolderLV";
            this.toolStripButtonNewFolderLV.Click += new System.EventHandler(this.toolStripButtonNewFolder_Click);
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAddFiles,
            this.toolStripMenuItemAddFolder});
            resources.ApplyResources(this.toolStripButtonAdd, "toolStripButtonAdd");
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            // 
            // toolStripMenuItemAddFiles
            // 
            this.toolStripMenuItemAddFiles.Name = "toolStripMenuItemAddFiles";
            resources.ApplyResources(this.toolStripMenuItemAddFiles, "toolStripMenuItemAddFiles");
            this.toolStripMenuItemAddFiles.Click += new System.EventHandler(this.toolStripMenuItemAddFiles_Click);
            // 
            // toolStripMenuItemAddFolder
            // 
            this.toolStripMenuItemAddFolder.Name = "toolStripMenuItemAddFolder";
            resources.ApplyResources(this.toolStripMenuItemAddFolder, "toolStripMenuItemAddFolder");
            this.toolStripMenuItemAddFolder.Click += new System.EventHandler(this.toolStripMenuItemAddFolder_Click);
            // 
            // lvSharedDrive
            // 
            this.lvSharedDrive.AllowDrop = true;
            resources.ApplyResources(this.lvSharedDrive, "lvSharedDrive");
            this.lvSharedDrive.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvSharedDrive.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvSharedDrive.ContextMenuStrip = this.contextMenuStripSharedDrive;
            this.lvSharedDrive.LargeImageList = this.ilExplorerFiles;
            this.lvSharedDrive.Name = "lvSharedDrive";
            this.lvSharedDrive.SmallImageList = this.ilExplorerFiles;
            this.lvSharedDrive.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvSharedDrive.UseCompatibleStateImageBehavior = false;
            this.lvSharedDrive.View = System.Windows.Forms.View.Details;
            this.lvSharedDrive.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.lvSharedDrive_QueryContinueDrag);
            this.lvSharedDrive.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvSharedDrive_AfterLabelEdit);
            this.lvSharedDrive.DoubleClick += new System.EventHandler(this.lvSharedDrive_DoubleClick);
            this.lvSharedDrive.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvSharedDrive_MouseUp);
            this.lvSharedDrive.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvSharedDrive_DragDrop);
            this.lvSharedDrive.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvSharedDrive_ColumnClick);
            this.lvSharedDrive.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvSharedDrive_MouseMove);
            this.lvSharedDrive.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvSharedDrive_MouseDown);
            this.lvSharedDrive.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvSharedDrive_ItemSelectionChanged);
            this.lvSharedDrive.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvSharedDrive_DragEnter);
            this.lvSharedDrive.DragLeave += new System.EventHandler(this.lvSharedDrive_DragLeave);
            this.lvSharedDrive.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvSharedDrive_KeyDown);
            this.lvSharedDrive.DragOver += new System.Windows.Forms.DragEventHandler(this.lvSharedDrive_DragOver);
            // 
            // contextMenuStripSharedDrive
            // 
            this.contextMenuStripSharedDrive.ImageScalingSize = new System.Drawing.Size(22, 22);
            this.contextMenuStripSharedDrive.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCopy,
            this.toolStripMenuItemCut,
            this.toolStripMenuItemPaste,
            this.toolStripSeparator6,
            this.toolStripMenuItemDel,
            this.toolStripMenuItemRename,
            this.toolStripMenuItemNewFolder,
            this.toolStripMenuItemNewFile,
            this.toolStripSeparator7,
            this.toolStripMenuItemProperties,
            this.toolStripMenuItemSelectAll,
            this.toolStripMenuItemFind});
            this.contextMenuStripSharedDrive.Name = "contextMenuStripSharedDrive";
            resources.ApplyResources(this.contextMenuStripSharedDrive, "contextMenuStripSharedDrive");
            this.contextMenuStripSharedDrive.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripSharedDrive_ItemClicked);
            this.contextMenuStripSharedDrive.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripSharedDrive_Opening);
            this.contextMenuStripSharedDrive.MouseLeave += new System.EventHandler(this.contextMenuStripSharedDrive_MouseLeave);
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            resources.ApplyResources(this.toolStripMenuItemCopy, "toolStripMenuItemCopy");
            // 
            // toolStripMenuItemCut
            // 
            this.toolStripMenuItemCut.Name = "toolStripMenuItemCut";
            resources.ApplyResources(this.toolStripMenuItemCut, "toolStripMenuItemCut");
            // 
            // toolStripMenuItemPaste
            // 
            this.toolStripMenuItemPaste.Name = "toolStripMenuItemPaste";
            resources.ApplyResources(this.toolStripMenuItemPaste, "toolStripMenuItemPaste");
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripMenuItemDel
            // 
            this.toolStripMenuItemDel.Name = "toolStripMenuItemDel";
            resources.ApplyResources(this.toolStripMenuItemDel, "toolStripMenuItemDel");
            // 
            // toolStripMenuItemRename
            // 
            this.toolStripMenuItemRename.Name = "toolStripMenuItemRename";
            resources.ApplyResources(this.toolStripMenuItemRename, "toolStripMenuItemRename");
            // 
            // toolStripMenuItemNewFolder
            // 
            this.toolStripMenuItemNewFolder.Name = "toolStripMenuItemNewFolder";
            resources.ApplyResources(this.toolStripMenuItemNewFolder, "toolStripMenuItemNewFolder");
            // 
            // toolStripMenuItemNewFile
            // 
            this.toolStripMenuItemNewFile.Name = "toolStripMenuItemNewFile";
            resources.ApplyResources(this.toolStripMenuItemNewFile, "toolStripMenuItemNewFile");
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // toolStripMenuItemProperties
            // 
            this.toolStripMenuItemProperties.Name = "toolStripMenuItemProperties";
            resources.ApplyResources(this.toolStripMenuItemProperties, "toolStripMenuItemProperties");
            // 
            // toolStripMenuItemSelectAll
            // 
            this.toolStripMenuItemSelectAll.Name = "toolStripMenuItemSelectAll";
            resources.ApplyResources(this.toolStripMenuItemSelectAll, "toolStripMenuItemSelectAll");
            // 
            // toolStripMenuItemFind
            // 
            this.toolStripMenuItemFind.Name = "toolStripMenuItemFind";
            resources.ApplyResources(this.toolStripMenuItemFind, "toolStripMenuItemFind");
            // 
            // ilExplorerFiles
            // 
            this.ilExplorerFiles.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ilExplorerFiles, "ilExplorerFiles");
            this.ilExplorerFiles.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // pnlLeft
            // 
            this.pnlLeft.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlLeft.Controls.Add(this.toolStripTV);
            this.pnlLeft.Controls.Add(this.tvSharedDrive);
            resources.ApplyResources(this.pnlLeft, "pnlLeft");
            this.pnlLeft.Name = "pnlLeft";
            // 
            // toolStripTV
            // 
            this.toolStripTV.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.toolStripTV, "toolStripTV");
            this.toolStripTV.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripTV.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripTV.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddTV,
            this.toolStripButtonImportTV,
            this.toolStripButtonRmvTV,
            this.toolStripSeparator8,
            this.toolStripButtonUnLock,
            this.toolStripButtonLock,
            this.toolStripButtonLockAllTV,
            this.toolStripButtonChgPass,
            this.tbSharedDriveRestore,
            this.tbSharedDriveReset});
            this.toolStripTV.Name = "toolStripTV";
            // 
            // toolStripButtonAddTV
            // 
            this.toolStripButtonAddTV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonAddTV, "toolStripButtonAddTV");
            this.toolStripButtonAddTV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonAddTV.Name = "toolStripButtonAddTV";
            this.toolStripButtonAddTV.Click += new System.EventHandler(this.toolStripButtonAddTV_Click);
            // 
            // toolStripButtonImportTV
            // 
            this.toolStripButtonImportTV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonImportTV, "toolStripButtonImportTV");
            this.toolStripButtonImportTV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonImportTV.Name = "toolStripButtonImportTV";
            this.toolStripButtonImportTV.Click += new System.EventHandler(this.toolStripButtonImportTV_Click);
            // 
            // toolStripButtonRmvTV
            // 
            this.toolStripButtonRmvTV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRmvTV, "toolStripButtonRmvTV");
            this.toolStripButtonRmvTV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonRmvTV.Name = "toolStripButtonRmvTV";
            this.toolStripButtonRmvTV.Click += new System.EventHandler(this.toolStripButtonRmvTV_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // toolStripButtonUnLock
            // 
            this.toolStripButtonUnLock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUnLock, "toolStripButtonUnLock");
            this.toolStripButtonUnLock.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonUnLock.Name = "toolStripButtonUnLock";
            this.toolStripButtonUnLock.Click += new System.EventHandler(this.toolStripButtonUnLock_Click);
            // 
            // toolStripButtonLock
            // 
            this.toolStripButtonLock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonLock, "toolStripButtonLock");
            this.toolStripButtonLock.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonLock.Name = "toolStripButtonLock";
            this.toolStripButtonLock.Click += new System.EventHandler(this.toolStripButtonLock_Click);
            // 
            // toolStripButtonLockAllTV
            // 
            this.toolStripButtonLockAllTV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonLockAllTV, "toolStripButtonLockAllTV");
            this.toolStripButtonLockAllTV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonLockAllTV.Name = "toolStripButtonLockAllTV";
            this.toolStripButtonLockAllTV.Click += new System.EventHandler(this.toolStripButtonLockAll_Click);
            // 
            // toolStripButtonChgPass
            // 
            this.toolStripButtonChgPass.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonChgPass, "toolStripButtonChgPass");
            this.toolStripButtonChgPass.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonChgPass.Name = "toolStripButtonChgPass";
            this.toolStripButtonChgPass.Click += new System.EventHandler(this.toolStripButtonChgPass_Click);
            // 
            // tbSharedDriveRestore
            // 
            this.tbSharedDriveRestore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbSharedDriveRestore, "tbSharedDriveRestore");
            this.tbSharedDriveRestore.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.tbSharedDriveRestore.Name = "tbSharedDriveRestore";
            this.tbSharedDriveRestore.Click += new System.EventHandler(this.tbSharedDriveRestore_Click);
            // 
            // tbSharedDriveReset
            // 
            this.tbSharedDriveReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbSharedDriveReset, "tbSharedDriveReset");
            this.tbSharedDriveReset.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.tbSharedDriveReset.Name = "tbSharedDriveReset";
            this.tbSharedDriveReset.Click += new System.EventHandler(this.tbSharedDriveReset_Click);
            // 
            // tvSharedDrive
            // 
            resources.ApplyResources(this.tvSharedDrive, "tvSharedDrive");
            this.tvSharedDrive.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvSharedDrive.ImageList = this.iltvSharedDrive;
            this.tvSharedDrive.ItemHeight = 40;
            this.tvSharedDrive.LineColor = System.Drawing.Color.Gray;
            this.tvSharedDrive.Name = "tvSharedDrive";
            this.tvSharedDrive.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tvSharedDrive_AfterCollapse);
            this.tvSharedDrive.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tvSharedDrive_MouseClick);
            this.tvSharedDrive.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvSharedDrive_BeforeExpand);
            this.tvSharedDrive.DoubleClick += new System.EventHandler(this.tvSharedDrive_DoubleClick);
            this.tvSharedDrive.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSharedDrive_AfterSelect);
            this.tvSharedDrive.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tvSharedDrive_KeyPress);
            this.tvSharedDrive.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvSharedDrive_NodeMouseClick);
            // 
            // iltvSharedDrive
            // 
            this.iltvSharedDrive.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.iltvSharedDrive, "iltvSharedDrive");
            this.iltvSharedDrive.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // openFileDialog
            // 
            this.openFileDialog.Multiselect = true;
            this.openFileDialog.ShowReadOnly = true;
            // 
            // pnlSharedDrive
            // 
            resources.ApplyResources(this.pnlSharedDrive, "pnlSharedDrive");
            this.pnlSharedDrive.BackColor = System.Drawing.SystemColors.Control;
            this.pnlSharedDrive.Controls.Add(this.pbCur);
            this.pnlSharedDrive.Controls.Add(this.progressBar);
            this.pnlSharedDrive.Name = "pnlSharedDrive";
            // 
            // pbCur
            // 
            resources.ApplyResources(this.pbCur, "pbCur");
            this.pbCur.BackColor = System.Drawing.SystemColors.Control;
            this.pbCur.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.pbCur.Name = "pbCur";
            this.pbCur.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.BackColor = System.Drawing.SystemColors.Control;
            this.progressBar.MarqueeAnimationSpeed = 50;
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // pnlSharedDriveCurFolder
            // 
            resources.ApplyResources(this.pnlSharedDriveCurFolder, "pnlSharedDriveCurFolder");
            this.pnlSharedDriveCurFolder.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlSharedDriveCurFolder.Controls.Add(this.pictureBoxCurFolder);
            this.pnlSharedDriveCurFolder.Controls.Add(this.lblCurPath);
            this.pnlSharedDriveCurFolder.Name = "pnlSharedDriveCurFolder";
            // 
            // pictureBoxCurFolder
            // 
            resources.ApplyResources(this.pictureBoxCurFolder, "pictureBoxCurFolder");
            this.pictureBoxCurFolder.Name = "pictureBoxCurFolder";
            this.pictureBoxCurFolder.TabStop = false;
            this.pictureBoxCurFolder.MouseLeave += new System.EventHandler(this.pictureBoxCurFolder_MouseLeave);
            this.pictureBoxCurFolder.Click += new System.EventHandler(this.pictureBoxCurFolder_Click);
            this.pictureBoxCurFolder.MouseHover += new System.EventHandler(this.pictureBoxCurFolder_MouseHover);
            // 
            // lblCurPath
            // 
            resources.ApplyResources(this.lblCurPath, "lblCurPath");
            this.lblCurPath.BackColor = System.Drawing.Color.OldLace;
            this.lblCurPath.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCurPath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblCurPath.Name = "lblCurPath";
            this.lblCurPath.DoubleClick += new System.EventHandler(this.pictureBoxCurFolder_Click);
            // 
            // contextMenuStripTray
            // 
            this.contextMenuStripTray.ImageScalingSize = new System.Drawing.Size(22, 22);
            this.contextMenuStripTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemClose,
            this.toolStripMenuItemCloseAndReset,
            this.toolStripSeparator5,
            this.toolStripMenuItemOpen});
            this.contextMenuStripTray.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStripTray, "contextMenuStripTray");
            this.contextMenuStripTray.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripTray_ItemClicked);
            this.contextMenuStripTray.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTray_Opening);
            this.contextMenuStripTray.MouseLeave += new System.EventHandler(this.contextMenuStripTray_MouseLeave);
            // 
            // toolStripMenuItemClose
            // 
            this.toolStripMenuItemClose.Name = "toolStripMenuItemClose";
            resources.ApplyResources(this.toolStripMenuItemClose, "toolStripMenuItemClose");
            this.toolStripMenuItemClose.Click += new System.EventHandler(this.toolStripMenuItemClose_Click);
            // 
            // toolStripMenuItemCloseAndReset
            // 
            this.toolStripMenuItemCloseAndReset.Name = "toolStripMenuItemCloseAndReset";
            resources.ApplyResources(this.toolStripMenuItemCloseAndReset, "toolStripMenuItemCloseAndReset");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripMenuItemOpen
            // 
            this.toolStripMenuItemOpen.Name = "toolStripMenuItemOpen";
            resources.ApplyResources(this.toolStripMenuItemOpen, "toolStripMenuItemOpen");
            // 
            // SharedDriveTray
            // 
            this.SharedDriveTray.ContextMenuStrip = this.contextMenuStripTray;
            resources.ApplyResources(this.SharedDriveTray, "SharedDriveTray");
            this.SharedDriveTray.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SharedDriveTray_MouseClick);
            this.SharedDriveTray.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SharedDriveTray_MouseDown);
            // 
            // tmrClose
            // 
            this.tmrClose.Interval = 500;
            this.tmrClose.Tick += new System.EventHandler(this.tmrClose_Tick);
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 1000;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            // 
            // tmrPaste
            // 
            this.tmrPaste.Interval = 1000;
            this.tmrPaste.Tick += new System.EventHandler(this.tmrPaste_Tick);
            // 
            // tmrAutoClose
            // 
            this.tmrAutoClose.Interval = 1000;
            this.tmrAutoClose.Tick += new System.EventHandler(this.tmrAutoClose_Tick);
            // 
            // tmrChkButtons
            // 
            this.tmrChkButtons.Interval = 200;
            this.tmrChkButtons.Tick += new System.EventHandler(this.tmrChkButtons_Tick);
            // 
            // tmrOnNotify
            // 
            this.tmrOnNotify.Tick += new System.EventHandler(this.tmrOnNotify_Tick);
            // 
            // btnCancelProgress
            // 
            resources.ApplyResources(this.btnCancelProgress, "btnCancelProgress");
            this.btnCancelProgress.Name = "btnCancelProgress";
            this.btnCancelProgress.UseVisualStyleBackColor = true;
            this.btnCancelProgress.Click += new System.EventHandler(this.btnCancelProgress_Click);
            // 
            // iltvSharedDriveMain
            // 
            this.iltvSharedDriveMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iltvSharedDriveMain.ImageStream")));
            this.iltvSharedDriveMain.TransparentColor = System.Drawing.Color.Transparent;
            this.iltvSharedDriveMain.Images.SetKeyName(0, "Shareddrive_FileExplorer.ico");
            // 
            // TfrmSharedDrive
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.btnCancelProgress);
            this.Controls.Add(this.pnlSharedDriveCurFolder);
            this.Controls.Add(this.pnlSharedDrive);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlTop);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "TfrmSharedDrive";
            this.ShowIcon = false;
            this.Deactivate += new System.EventHandler(this.TfrmSharedDrive_Deactivate);
            this.Shown += new System.EventHandler(this.TfrmSharedDrive_Shown);
            this.Activated += new System.EventHandler(this.TfrmSharedDrive_Activated);
            this.VisibleChanged += new System.EventHandler(this.TfrmSharedDrive_VisibleChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TfrmSharedDrive_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TfrmSharedDrive_FormClosing);
            this.Resize += new System.EventHandler(this.TfrmSharedDrive_Resize);
            this.pnlTop.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlRight.ResumeLayout(false);
            this.pnlRight.PerformLayout();
            this.toolStripLV.ResumeLayout(false);
            this.toolStripLV.PerformLayout();
            this.contextMenuStripSharedDrive.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.pnlLeft.PerformLayout();
            this.toolStripTV.ResumeLayout(false);
            this.toolStripTV.PerformLayout();
            this.pnlSharedDrive.ResumeLayout(false);
            this.pnlSharedDriveCurFolder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCurFolder)).EndInit();
            this.contextMenuStripTray.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
