/*
 * Shows a checkable tree of companies and their data folders, lets the user edit each checked
 * folder's description, and records those folders and descriptions for an upgrade. On load the
 * folder list comes from the company database when it has any companies, and otherwise from
 * reading each known folder's control file on disk; both paths fill the shared _companyList and
 * _dataFolderList that the tree is built from. Checking a folder node enables its description box,
 * and edits are checked for blank or duplicate text when the box loses focus. The hosting code
 * calls UpdateCompanyAndFolders to write the checked folders to the database, then may call
 * UpdateControlFileDescriptions and GetSelectedFolderList, which both rely on state that call
 * leaves behind.
 */
namespace Sage.Sto.CompanyToolsWinForm
{
  using System;
  using System.ComponentModel;
  using System.Collections;
  using System.Drawing;
  using System.IO;
  using System.Threading;
  using System.Windows.Forms;
  using System.Collections.Generic;
  using System.Data;
  using Sage.UI.Help;
  using Sage.Sto.CompanyToolsWinForm.Properties;
  using Syncfusion.Windows.Forms.Tools;
  using Sage.Windows.Forms.Controls;
  using Sage.Windows.Forms.CRE.Controls;
  using Interop.tsDataFolder;
  using Interop.tsUtil;

  /// <summary>
  /// A user control which displays the companies and the folders within those companies that should be upgraded.
  /// </summary>
  public class UpgradeCompaniesControl : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the UpgradeCompaniesControl class.
    /// </summary>
    public UpgradeCompaniesControl()
    {
      InitializeComponent();
      // Must follow InitializeComponent, which is where rtfInstructions is created.
      this.rtfInstructions.Rtf = stringTable.UpgradeInstructionsRtf;
    }

    /// <summary>
    /// Event handler to subscribe for selection changed.
    /// </summary>
    public event EventHandler SelectionStatusChanged;

    /// <summary>
    /// Gets a reference to the company management service wrapper class.
    /// </summary>
    private Sage.Business.CRE.CompanyManagementService CompanyManagementServiceReference
    {
        // Created lazily on first use and then kept, so the database reads on load, the updates
        // and the add calls all go through one service instance.
        get
        {
            if (this._compService == null)
            {
                this._compService = new Sage.Business.CRE.CompanyManagementService();
            }
            return this._compService;
        }
    }

    #region Properties/Public

        /// <summary>
        /// Gets or sets the assigned help provider instance.
        /// </summary>
        /// <value>The <i>HelpProvider</i> reference.</value>
        [Description("Assign a help provider instance")]
        public Sage.UI.Help.HelpProvider HelpProviderReference
        {
            get { return _helpProvider; }
            set { _helpProvider = value; }
        }

        /// <summary>
        /// Determines if the user has selected any folders to upgrade.
        /// </summary>
        public bool CompanyFoldersSelected()
        {
            // Only folder nodes carry a description box, but CheckedNodes can also include company
            // nodes, so a checked company counts here too.
            return this.companyList.CheckedNodes.Count > 0;
        }

        /// <summary>
        /// Updates the selected companies and their folders with
        /// their respective information.
        /// </summary>
        public bool UpdateCompanyAndFolders()
        {
            // Recreated on every call, and every flag cleared, so the pending control file
            // descriptions and the selected folder list reflect only the folders checked this time.
            _UpdateControlfileDesc = new Dictionary<string, string>();
            // Clearing the flag first means GetSelectedFolderList reports only folders checked in
            // this call, not ones left over from an earlier call.
            foreach (DatafolderInfo info in this._dataFolderList)
            {
                info.FolderSelectedForUpgrade = false;
            }

            foreach (TreeNodeAdv folderNode in this.companyList.CheckedNodes)
            {
                // Company nodes always have folder children, since a company is only listed when
                // at least one folder belongs to it, so a node without children is a folder node.
                if (folderNode.HasChildren == false)
                {
                    // Folder nodes don't have children
                    DatafolderInfo selectedFolder = folderNode.Tag as DatafolderInfo;
                    TextBox textbox = folderNode.CustomControl as TextBox;
                    // The text box is the edited value; it is copied back into the shared folder
                    // info so the database call, the dictionary and later duplicate checks all see
                    // it.
                    selectedFolder.FolderDescription = textbox.Text;

                    string sMessage;
                    // A folder already known to the database only gets its description changed; an
                    // unknown one is added with its company and folder type.
                    if (CompanyManagementServiceReference.DataFolderEntryExists(selectedFolder.FolderPath))
                    {
                        sMessage = string.Format(Thread.CurrentThread.CurrentUICulture,
                                                                 "Updating the folder Description for '{0}'",
                                                                 selectedFolder.FolderPath);

                        // The folder travels as the only element of the parameter array, which
                        // UpdateFolderDescription unpacks as index 0.
                        WaitProgress.ShowDialog(this.UpdateFolderDescription, new object[] { selectedFolder }, sMessage);
                    }
                    else
                    {
                        sMessage = string.Format(Thread.CurrentThread.CurrentUICulture,
                                                 "Setting up folder '{0}' for '{1}' company",
                                                 selectedFolder.FolderPath, selectedFolder.CompanyName);

                        WaitProgress.ShowDialog(this.AddCompanyAndFolder, new object[] { selectedFolder }, sMessage);
                    }

                    // Keyed by folder path, so UpdateControlFileDescriptions can write each
                    // description back into that folder's control file.
                    _UpdateControlfileDesc.Add(selectedFolder.FolderPath, selectedFolder.FolderDescription);
                    selectedFolder.FolderSelectedForUpgrade = true;
                }
            }

            // Always true; a failing database call surfaces as an exception rather than a false
            // result.
            return true;
        }

      /// <summary>
      /// Needs UpdateCompanyAndFolders to have run first, because the dictionary it walks is only
      /// created there; with nothing checked it writes nothing.
      /// </summary>
      public void UpdateControlFileDescriptions()
      {
        Interop.tsDataFolder.DataFolderClass dataFolder = new Interop.tsDataFolder.DataFolderClass();

        foreach (string  key in _UpdateControlfileDesc.Keys)
        {
          dataFolder.SetDataFolderDescription(key, _UpdateControlfileDesc[key]);
        }
      }

    /// <summary>
    /// Runs through WaitProgress.ShowDialog; the parameter array holds the single DatafolderInfo
    /// built in UpdateCompanyAndFolders.
    /// </summary>
    private void UpdateFolderDescription(object sender, Sage.Business.Shared.WorkerEventArgs args)
    {

      DatafolderInfo selectedFolder = ((object[])args.Parameters)[0] as DatafolderInfo;
      this.CompanyManagementServiceReference.UpdateDataFolderDescription(selectedFolder.CompanyName,
                                                                       selectedFolder.FolderPath,
                                                                       selectedFolder.FolderDescription);
    }

    /// <summary>
    /// Registers the company and folder in the database; the folder type enum is passed as its
    /// integer value.
    /// </summary>
    private void AddCompanyAndFolder(object sender, Sage.Business.Shared.WorkerEventArgs args)
    {
      DatafolderInfo selectedFolder = ((object[])args.Parameters)[0] as DatafolderInfo;

      this.CompanyManagementServiceReference.AddCompanyAndPath(selectedFolder.CompanyName,
                                                               selectedFolder.FolderPath,
                                                               selectedFolder.FolderDescription,
                                                               (int)selectedFolder.FolderType);
    }

    /// <summary>
    /// Returns a list of folders which are to be updated.
    /// </summary>
    /// <returns></returns>
    public List<string> GetSelectedFolderList()
    {
      // Reads the FolderSelectedForUpgrade flags set by UpdateCompanyAndFolders, so it returns an
      // empty list until that method has marked folders.
      List<string> folderList = new List<string>();

      foreach (DatafolderInfo info in this._dataFolderList)
      {
        if (info.FolderSelectedForUpgrade == true)
        {
          folderList.Add(info.FolderPath);
        }
      }

      return folderList;
    }

    #endregion
        
    /// <summary>
    /// Populates the CompanyList tree control with folder information
    /// </summary>
    private void PopulateTreeControl()
    {

      // The disk scan only runs when the database has no company rows at all.
      if (this.LoadFromDatabase() == false)
      {
        this.LoadFromDisk();
      }

      TreeNodeAdv companyNode;
      TreeNodeAdv folderNode;

      // For each company
      foreach (string company in this._companyList)
      {
        companyNode = new TreeNodeAdv(company);

        // Nodes are appended without clearing the tree, so this is meant to run once, from OnLoad.
        this.companyList.Nodes.Add(companyNode);

        // For each folder associated with the comnpany
        foreach (DatafolderInfo folderInfo in this._dataFolderList)
        {
          // Each company scans the whole folder list; a folder appears under the first company
          // node whose name matches, and duplicate company names cannot occur because both loaders
          // add each name once.
          if (folderInfo.CompanyName == company)
          {
            folderNode = new TreeNodeAdv("");
            // The primitive indexes fix the node's left-to-right layout: checkbox, path text,
            // glyph button, then focus text.
            folderNode.Primitives.Add(new TreeNodePrimitive(0, PredefinedPrimitiveTypes.CheckBox));
            folderNode.Primitives.Add(new TreeNodePrimitive(1, PredefinedPrimitiveTypes.Text));
            folderNode.Primitives.Add(new TreeNodePrimitive(2, PredefinedPrimitiveTypes.GlyphButton));
            folderNode.Primitives.Add(new TreeNodePrimitive(3, PredefinedPrimitiveTypes.FocusText));

            TextBox textbox = new TextBox();
            // Fixed width of 314 pixels; the height is kept so the node row can match it below.
            textbox.Size = new Size(314, textbox.Height);
            // Fifty characters is the longest description the box accepts.
            textbox.MaxLength = 50;
            // Validated fires when the box loses focus, which is when blank and duplicate
            // descriptions are reported.
            textbox.Validated += new EventHandler(this.OnValidateFolderDescription);
            textbox.PreviewKeyDown += new PreviewKeyDownEventHandler(this.OnPreviewKeyDown);

            textbox.Text = folderInfo.FolderDescription;
            // The tag lets UniqueDescriptionCheck find which folder the box belongs to.
            textbox.Tag = folderInfo;
            folderNode.Text = folderInfo.FolderPath;

            folderNode.CustomControl = textbox;
            // UpdateDescriptionUI enables the box when its node is checked and disables it again
            // when unchecked.
            folderNode.CustomControl.Enabled = false; // By default, text boxes are not editable
            folderNode.Height = textbox.Height;

            // UpdateCompanyAndFolders reads the folder back from the node tag, not from the text
            // box tag.
            folderNode.Tag = folderInfo;

            // Add folder to company
            companyNode.Nodes.Add(folderNode);
          }
        }

        this.companyList.Focus();
        this.companyList.Select();
      }
    }

    /// <summary>
    /// Prevent re-validation if the user has hit escape.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      // Escape sets a one-shot flag that the next Validated event consumes, so cancelling an edit
      // does not raise a warning.
      if (e.KeyCode == Keys.Escape)
      {
        _bCanceled = true;
      }
    }

    /// <summary>
    /// Queries for a list of companies and their control file paths on the db server.
    /// </summary>
    /// <returns>Returns true if a company/folders were found on the db server, false otherwise.</returns>
    private bool LoadFromDatabase()
    {
      this._dtCompany = this.CompanyManagementServiceReference.GetAllCompanies();
      this._dtFolders = this.CompanyManagementServiceReference.GetAllCompaniesAndFolders();

      string compName;
      string folderPath;
      string description;
      int type;
      long id;

      // Returning before the lists are cleared is harmless because LoadFromDisk clears them
      // itself.
      if (this._dtCompany.Rows.Count <= 0)
      {
        return false;
      }

      // clear both of the company and folder lists
      this._dataFolderList.Clear();
      this._companyList.Clear();

      // Companies and folders are matched by id rather than name; for each company every folder
      // row is scanned, so the cost grows with companies times folders.
      foreach (DataRow rowCompany in this._dtCompany.Rows)
      {
        bool	bHasFolders = false;
        compName = (string)rowCompany[stringTable.DatabaseCompanyNameColumn];
        id = (long)rowCompany[stringTable.DatabaseCompanyIdColumn];

        foreach (DataRow rowFolder in this._dtFolders.Rows)
        {
          if ((long)rowFolder[stringTable.DatabaseCompanyIdColumn] == id)
          {
            folderPath = (string)rowFolder[stringTable.DatabaseDataFolderPathColumn];
            description = (string)rowFolder[stringTable.DatabaseDescriptionColumn];
            // The stored integer is cast straight to DataFolderType below.
            type = (int)rowFolder[stringTable.DatabaseDataFolderTypeColumn];
            DatafolderInfo info = new DatafolderInfo();
            info.CompanyName = compName;
            info.FolderPath = folderPath;
            info.FolderDescription = description;
            info.FolderType = (DataFolderType)type;

            _dataFolderList.Add(info);
            bHasFolders = true;
          }
        }

        // A company with no folder rows is left out of the company list and so gets no tree node.
        if (bHasFolders)
        {
          _companyList.Add(compName);
        }
      }
      
      // True whenever at least one company row exists, even if none of them has folders, in which
      // case the disk scan is not run and the tree stays empty.
      return true;
    }

    /// <summary>
    /// Iterates accros all known folders to get company and control file information.
    /// </summary>
    private void LoadFromDisk()
    {
      this._dataFolderList.Clear();
      this._companyList.Clear();

      string title;
      // Load fills PathList with the folder paths read below.
      DataFolderListLoader dataFolderList = new DataFolderListLoader();
      dataFolderList.Load();

      // One DataFolder and one FileTool are shared by every per-path read.
      DataFolder dataFolder = new DataFolderClass();
      FileTool fileTool = new FileToolClass();

      // For each folder path, extract the company name
      foreach (string path in dataFolderList.PathList)
      {
        try
        {
          title = string.Format(Thread.CurrentThread.CurrentUICulture, "Reading '{0}'", path);
          // Each path is read inside its own progress dialog.
          WaitProgress.ShowDialog(this.RetrieveCompanyInformation, new object[] { fileTool, dataFolder, path }, title);
        }
        catch
        {
        }
      }
    }

    private void RetrieveCompanyInformation(object sender, Sage.Business.Shared.WorkerEventArgs args)
    {
      FileTool fileTool = ((object[])args.Parameters)[0] as FileTool;
      DataFolder dataFolder = ((object[])args.Parameters)[1] as DataFolder;
      string path = (string)((object[])args.Parameters)[2];

      // The control file of the folder needs to be copied to a temporary folder,
      // otherwise, DataFolder::GetDataFolderInformation() throws an exception if
      // the destination control file is write protected.
      // The original and temporary control files will get the same permissions, and
      // thus, the temporary control file will be writable.
      string TemporaryControlFileFolder = Path.Combine
          (Configuration.Paths.TempFolder.ToString(),
          Properties.Resources.TemporaryControlFileFolderName);

      DirectoryInfo tempFolder = System.IO.Directory.CreateDirectory(TemporaryControlFileFolder);
      try
      {
        DatafolderInfo info = new DatafolderInfo();
        Filenames filenames = new FilenamesClass();

        // Only the control file is copied, and the information is read from the copy in the
        // temporary folder, not from the source folder.
        string sourcePath = Path.Combine(path, "ts.ctl");
        filenames.Add(sourcePath);
        string destPath = tempFolder.FullName;
        fileTool.Copy(filenames, destPath);

        string company = null;
        string description = null;
        Interop.tsDataFolder.DataFolderType type = Interop.tsDataFolder.DataFolderType.dftACCPAC;
        // The folder type set above is replaced by the value read from the control file.
        dataFolder.GetDataFolderInformationExclusive(destPath, out company, out description, out type, true);

        info.CompanyName = company;
        info.FolderPath = path;
        info.FolderDescription = description;
        info.FolderType = type;

        // A failure before this point skips the add, and the exception passes up to LoadFromDisk
        // after the temporary folder is removed.
        this._dataFolderList.Add(info);
        if (!this._companyList.Contains(info.CompanyName))
        {
          this._companyList.Add(info.CompanyName);
        }
      }
      finally
      {
        // Delete destination folder.
        if (System.IO.Directory.Exists(TemporaryControlFileFolder))
        {
          // Recursive delete removes the copied control file along with the folder, so the next
          // path starts from an empty folder.
          System.IO.Directory.Delete(TemporaryControlFileFolder, true);
        }
      }

    }

    /// <summary>
    /// Handler for AfterCheck event.
    /// </summary>
    private void OnAfterCheck(object sender, TreeNodeAdvEventArgs e)
    {
        // Runs before the event is raised, so subscribers see the description box already enabled
        // or disabled.
        UpdateDescriptionUI(e.Node);
        if (this.SelectionStatusChanged != null)
        {
            this.SelectionStatusChanged(sender, e);
        }
        this.companyList.Refresh();
    }

    /// <summary>
    /// For the passed in node, sets the description textbox to whether it will be editable.
    /// </summary>
    /// <param name="node">The node to update the edit state for.</param>
    private void UpdateDescriptionUI(TreeNodeAdv node)
    {
      if (node.HasChildren == false)
      {
        // Selecting the node moves the highlight to the folder whose checkbox was just changed.
        this.companyList.SelectedNode = node;

        TextBox textbox = node.CustomControl as TextBox;

        if (textbox != null)
        {
            // Checked state decides editability: a checked folder's description can be edited, an
            // unchecked one cannot.
            if (this.companyList.CheckedNodes.Contains(node))
          {
            textbox.Enabled = true;
          }
          else
          {
            textbox.Enabled = false;
          }
        }
      }
    }

    /// <summary>
    /// Validate the description, showing error message boxes.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnValidateFolderDescription(object sender, EventArgs e)
    {
      // The flag is cleared here so only the validation right after Escape is skipped.
      if (this._bCanceled == true)
      {
        this._bCanceled = false;
        return;
      }

      TextBox textBox = sender as TextBox;

      if (textBox != null)
      {
        // Whitespace-only text counts as blank; the warning does not restore the text or keep
        // focus in the box.
        if (string.IsNullOrEmpty(textBox.Text.Trim()))
        {
          this.ShowTaskMessageBox(stringTable.UpgradeFolderDescriptionBlankSummary,
                              stringTable.UpgradeFolderDescriptionBlankDetails,
                              stringTable.UpgradeFolderDescriptionBlankTitle,
                              Resources.UpgradeEmptyFolderDescKey);
        }
        else
        {
          this.UniqueDescriptionCheck(textBox);
        }
      }
    }

    /// <summary>
    /// Compares against the descriptions held in the folder list, which are the loaded values until
    /// UpdateCompanyAndFolders copies in the edited text.
    /// </summary>
    private void UniqueDescriptionCheck(TextBox desc)
    {
      DatafolderInfo descFolder = desc.Tag as DatafolderInfo;
      if (descFolder == null)
      {
        return;
      }
      foreach (DatafolderInfo info in this._dataFolderList)
      {
        // Only folders of the same company clash, and the box's own folder is excluded by path;
        // for example, if folder A holds "Main", typing " Main " into folder B of that company
        // warns, while the same text in another company does not.
        if (info.FolderDescription.Trim() == desc.Text.Trim() &&
            info.CompanyName == descFolder.CompanyName &&
            info.FolderPath != descFolder.FolderPath)
        {
          this.ShowTaskMessageBox(stringTable.UpgradeFolderDescriptionExistsSummary,
                                  stringTable.UpgradeFolderDescriptionExistsDetails,
                                  stringTable.UpgradeFolderDescriptionExistsTitle,
                                  Resources.UpgradeDuplicateFolderDescKey);
          // One warning is enough even if several folders share the description.
          break;   // break out of the foreach loop
        }
      }
    }

    private void ShowTaskMessageBox(string sMessageSummary, string sMessageDetails, string sTitle, string sKey)
    {
      Dictionary<DialogResult, string> OKbutton = new Dictionary<DialogResult, string>();
      // The dialog shows a single OK button labelled "Close".
      OKbutton.Add(DialogResult.OK, "Close");

      // The first option is only turned on when a key is supplied.
      TaskMessageBoxOptions optionsTaskDialog = new TaskMessageBoxOptions(!string.IsNullOrEmpty(sKey), sKey, OKbutton);
      TaskMessageBox.Show(sMessageSummary, sTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, optionsTaskDialog, sMessageDetails);
    }

    /// <summary>
    /// Initialize controls that are dependent on the loadup of the deserialized entity.
    /// </summary>
    private void OnLoad(object sender, EventArgs e)
    {
      // Skipped in the designer, where the database and disk reads would run against design-time
      // state.
      if (!this.DesignMode)
      {
        this.PopulateTreeControl();
        this.InitializeHelpTopics();
      }
    }
    
    /// <summary>
    /// HelpProviderReference must be set before the control loads, because help pages are attached
    /// through it here.
    /// </summary>
    private void InitializeHelpTopics()
    {
      this._helpProvider.SetHelpPage(this.companyList, "Upgrade_Companies_Window\\Upgrade_Companies_Window.htm#Company_List");
      // The description boxes stand on the folder nodes under each company node.
      if (this.companyList.Nodes != null)
      {
        // Company nodes have no description box, so only their folder children are visited.
        foreach (TreeNodeAdv companyNode in this.companyList.Nodes)
        foreach (TreeNodeAdv node in companyNode.Nodes)
        {
          if (node.CustomControl != null)
          {
            this._helpProvider.SetHelpPage(node.CustomControl, "Upgrade_Companies_Window\\Upgrade_Companies_Window.htm#Data_Folder_Description");
          }
        }
      }
    }

    /// <summary>
    /// Ensure the max-sizeable instruction panel is the same size as the company
    /// list.
    /// </summary>
    private void OnResize(object sender, EventArgs e)
    {
        // Keeps the instruction text as wide as the tree whenever the control is resized.
        this.rtfInstructions.Size = new Size(this.companyList.Width, this.rtfInstructions.Height);
    }

    private void OnContentResized(object sender, ContentsResizedEventArgs e)
    {
      // Sizing the rich text box to its content lets the auto-sizing panel grow or shrink to fit
      // the instructions.
      this.rtfInstructions.Size = new Size(e.NewRectangle.Width, e.NewRectangle.Height);
    }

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

    #region Component Designer generated code

    /// <summary>
    /// The tree has CausesValidation off, so clicking in it still lets a description box's
    /// Validated event fire; the panel is added after the fill-docked tree so it takes the top
    /// strip and the tree fills the rest.
    /// </summary>
    private void InitializeComponent()
    {
      Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo treeNodeAdvStyleInfo1 = new Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo();
      this.companyList = new Syncfusion.Windows.Forms.Tools.TreeViewAdv();
      this.pnlInstructions = new System.Windows.Forms.Panel();
      this.rtfInstructions = new System.Windows.Forms.RichTextBox();
      ((System.ComponentModel.ISupportInitialize)(this.companyList)).BeginInit();
      this.pnlInstructions.SuspendLayout();
      this.SuspendLayout();
      // 
      // companyList
      // 
      this.companyList.BackColor = System.Drawing.Color.Transparent;
      this.companyList.BackgroundColor = new Syncfusion.Drawing.BrushInfo();
      treeNodeAdvStyleInfo1.EnsureDefaultOptionedChild = true;
      treeNodeAdvStyleInfo1.InteractiveCheckBox = true;
      treeNodeAdvStyleInfo1.ShowCheckBox = true;
      treeNodeAdvStyleInfo1.ShowOptionButton = false;
      treeNodeAdvStyleInfo1.ThemesEnabled = true;
      this.companyList.BaseStylePairs.AddRange(new Syncfusion.Windows.Forms.Tools.StyleNamePair[] {
            new Syncfusion.Windows.Forms.Tools.StyleNamePair("Standard", treeNodeAdvStyleInfo1)});
      this.companyList.Border3DStyle = System.Windows.Forms.Border3DStyle.Flat;
      this.companyList.CausesValidation = false;
      this.companyList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.companyList.FullRowSelect = true;
      // 
      // 
      // 
      this.companyList.HelpTextControl.BackgroundColor = new Syncfusion.Drawing.BrushInfo();
      this.companyList.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.companyList.HelpTextControl.Location = new System.Drawing.Point(0, 0);
      this.companyList.HelpTextControl.Name = "helpText";
      this.companyList.HelpTextControl.Size = new System.Drawing.Size(50, 17);
      this.companyList.HelpTextControl.TabIndex = 0;
      this.companyList.HelpTextControl.Text = "help text";
      this.companyList.HideSelection = false;
      this.companyList.InteractiveCheckBoxes = true;
      this.companyList.Location = new System.Drawing.Point(0, 31);
      this.companyList.Name = "companyList";
      this.companyList.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      this.companyList.SelectedNodeBackground = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.None, System.Drawing.SystemColors.HighlightText, System.Drawing.SystemColors.Highlight);
      this.companyList.ShowCheckBoxes = true;
      this.companyList.Size = new System.Drawing.Size(604, 316);
      this.companyList.TabIndex = 0;
      this.companyList.Text = "treeViewAdv1";
      this.companyList.ThemesEnabled = true;
      // 
      // 
      // 
      this.companyList.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
      this.companyList.ToolTipControl.BackgroundColor = new Syncfusion.Drawing.BrushInfo();
      this.companyList.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.companyList.ToolTipControl.Location = new System.Drawing.Point(0, 0);
      this.companyList.ToolTipControl.Name = "toolTip";
      this.companyList.ToolTipControl.Size = new System.Drawing.Size(41, 17);
      this.companyList.ToolTipControl.TabIndex = 1;
      this.companyList.ToolTipControl.Text = "toolTip";
      this.companyList.TransparentControls = true;
      this.companyList.AfterCheck += new Syncfusion.Windows.Forms.Tools.TreeNodeAdvEventHandler(this.OnAfterCheck);
      // 
      // pnlInstructions
      // 
      this.pnlInstructions.AutoSize = true;
      this.pnlInstructions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.pnlInstructions.Controls.Add(this.rtfInstructions);
      this.pnlInstructions.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlInstructions.Location = new System.Drawing.Point(0, 0);
      this.pnlInstructions.Name = "pnlInstructions";
      this.pnlInstructions.Size = new System.Drawing.Size(604, 31);
      this.pnlInstructions.TabIndex = 1;
      // 
      // rtfInstructions
      // 
      this.rtfInstructions.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.rtfInstructions.Cursor = System.Windows.Forms.Cursors.Arrow;
      this.rtfInstructions.Location = new System.Drawing.Point(0, 0);
      this.rtfInstructions.Name = "rtfInstructions";
      this.rtfInstructions.ReadOnly = true;
      this.rtfInstructions.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
      this.rtfInstructions.Size = new System.Drawing.Size(604, 28);
      this.rtfInstructions.TabIndex = 1;
      this.rtfInstructions.TabStop = false;
      this.rtfInstructions.Text = "";
      this.rtfInstructions.ContentsResized += new System.Windows.Forms.ContentsResizedEventHandler(this.OnContentResized);
      // 
      // UpgradeCompaniesControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.companyList);
      this.Controls.Add(this.pnlInstructions);
      this.Name = "UpgradeCompaniesControl";
      this.Size = new System.Drawing.Size(604, 347);
      this.Load += new System.EventHandler(this.OnLoad);
      this.Resize += new System.EventHandler(this.OnResize);
      ((System.ComponentModel.ISupportInitialize)(this.companyList)).EndInit();
      this.pnlInstructions.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    /// <summary>
    /// Both tables are kept from the last database read and are only used inside LoadFromDatabase.
    /// </summary>
    private DataTable _dtCompany;
    private DataTable _dtFolders;
    private Sage.Business.CRE.CompanyManagementService _compService;
    /// <summary>
    /// Folder path to description for the folders written in the last UpdateCompanyAndFolders call;
    /// null until then.
    /// </summary>
    private Dictionary<string, string> _UpdateControlfileDesc;
    /// <summary>
    /// Set by Escape in a description box and cleared by the next validation.
    /// </summary>
    private bool _bCanceled;
    private Sage.UI.Help.HelpProvider _helpProvider;
    /// <summary>
    /// Shared by the database and disk loaders, the tree builder, the duplicate check and the
    /// selection methods; each entry is the same object a folder node and its text box point to.
    /// </summary>
    private List<DatafolderInfo> _dataFolderList = new List<DatafolderInfo>();
    /// <summary>
    /// Distinct company names, in the order they were found, used to build one tree node per
    /// company.
    /// </summary>
    private List<string> _companyList = new List<string>();

    private System.ComponentModel.IContainer components = null;
    private Syncfusion.Windows.Forms.Tools.TreeViewAdv companyList;
    private System.Windows.Forms.Panel pnlInstructions;
    private System.Windows.Forms.RichTextBox rtfInstructions;
  }

  /// <summary>
  /// Mutable holder for one data folder; the tree nodes, text boxes and folder list all share the
  /// same instance, so a change made through any of them is seen by the others.
  /// </summary>
  internal class DatafolderInfo
  {
    public string CompanyName
    {
      get { return this._CompanyName; }
      set { this._CompanyName = value; }
    }

    public string FolderPath
    {
      get { return this._FolderPath; }
      set { this._FolderPath = value; }
    }

    public string FolderDescription
    {
      get { return this._FolderDescription; }
      set { this._FolderDescription = value; }
    }

    public DataFolderType FolderType
    {
      get { return this._type; }
      set { this._type = value; }
    }

    /// <summary>
    /// Set only by UpdateCompanyAndFolders and read by GetSelectedFolderList.
    /// </summary>
    public bool FolderSelectedForUpgrade
    {
      get { return this._bSelected; }
      set { this._bSelected = value; }
    }

    private string _CompanyName;
    private string _FolderPath;
    private string _FolderDescription;
    private DataFolderType _type;
    private bool _bSelected;
  }
}
