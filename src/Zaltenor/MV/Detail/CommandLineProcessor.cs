using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommandLine;
using Zaltenor.Toys;
using CommandLine.Text;
using System.IO;
using Zaltenor.Toys.FileAssociation;
using Zaltenor.Mail;
using Zaltenor.SmartFormats;
using Zaltenor.MV.Actions;
using App.Localization;
using Licensing;

namespace Zaltenor.MV.Detail
{
  /// <summary>
  /// command line parser
  /// </summary>
  public class CommandLineProcessor
  {
    /// <summary>
    /// copyright
    /// </summary>
    public static readonly CopyrightInfo _copyright = new CopyrightInfo(Application.CompanyName, new Int32[] { 2009, 2022 });

    /// <summary>
    /// help mode
    /// </summary>
    [Option("h", "help")]
    public Boolean CommHelp = false;
    /// <summary>
    /// associate mode
    /// </summary>
    [Option("a", "associate")]
    public Boolean CommAssociate = false;
    /// <summary>
    /// print mode
    /// </summary>
    [Option("p", "print")]
    public Boolean CommPrint = false;
    /// <summary>
    /// export mode
    /// </summary>
    [Option("e", "export")]
    public String CommExport = String.Empty;
    /// <summary>
    /// sort by
    /// </summary>
    [Option("sb", "sortby")]
    public String CommSortBy = String.Empty;
    /// <summary>
    /// sort order
    /// </summary>
    [Option("so", "sortorder")]
    public String CommSortOrder = String.Empty;
    /// <summary>
    /// execute commands from file
    /// </summary>
    [Option("c", "command")]
    public Boolean CommLoad = false;
    /// <summary>
    /// run profile
    /// </summary>
    [Option("r", "runprofile")]
    public String CommRunProfile = String.Empty;
    /// <summary>
    /// logging file
    /// </summary>
    [Option("l", "log")]
    public String CommLogFile = String.Empty;
    /// <summary>
    /// printer
    /// </summary>
    [Option("i", "printer")]
    public String CommPrinter = String.Empty;
    /// <summary>
    /// dont browse
    /// </summary>
    [Option("w", "nobrowse")]
    public Boolean CommNoBrowse = false;
    /// <summary>
    /// license key
    /// </summary>
    [Option("k", "key")]
    public String CommKey = null;
    /// <summary>
    /// master key
    /// </summary>
    [Option("m", "mkey")]
    public String CommMasterKey = null;
    /// <summary>
    /// delete key
    /// </summary>
    [Option("", "delkey")]
    public Boolean CommDelKey = false;
    /// <summary>
    /// delete master key
    /// </summary>
    [Option("", "delmkey")]
    public Boolean CommDelMasterKey = false;
    /// <summary>
    /// remove language
    /// </summary>
    [Option("", "removelang")]
    public Boolean CommRemoveLanguage = false;
    /// <summary>
    /// output dir
    /// </summary>
    [Option("o", "outputdir")]
    public String CommOutputDir = String.Empty;
    /// <summary>
    /// export config file (zipped)
    /// </summary>
    [Option("x", "exportconfig")]
    public String CommExportConfig = String.Empty;
    /// <summary>
    /// specify whether MailDex must show the minimal user interface
    /// </summary>
    [OptionList("g", "gui", ',')]
    public IList<string> CommGuiVisible = null;

    /// <summary>
    /// Gets or sets hostname of a proxy for conversion of RTF to PDF
    /// </summary>
    [Option("", "export.pdf.proxy.host")]
    public String CommExportPdfProxyHost = String.Empty;

    /// <summary>
    /// Gets or sets port of a proxy for conversion of RTF to PDF
    /// </summary>
    [Option("", "export.pdf.proxy.port")]
    public Int32 CommExportPdfProxyPort = 8080;

    /// <summary>
    /// Gets or sets username for a proxy for conversion of RTF to PDF
    /// </summary>
    [Option("", "export.pdf.proxy.user")]
    public String CommExportPdfProxyUser = String.Empty;

    /// <summary>
    /// Gets or sets password for a proxy for conversion of RTF to PDF
    /// </summary>
    [Option("", "export.pdf.proxy.password")]
    public String CommExportPdfProxyPassword = String.Empty;

    /// <summary>
    /// value
    /// </summary>
    [ValueList(typeof(List<String>))]
    public IList<String> CommValueList = null;

    delegate void ActionHandler();

    /// <summary>
    /// log info
    /// </summary>
    /// <param name="text">text</param>
    private void LogInfo(String text)
    {
      Tracer.TraceLine("Info: " + text);
    }

    /// <summary>
    /// log warning
    /// </summary>
    /// <param name="text">text</param>
    private void LogWarn(String text)
    {
      Tracer.TraceLine("Warn: " + text);
    }

    /// <summary>
    /// log error
    /// </summary>
    /// <param name="text">text</param>
    private void LogError(String text)
    {
      Tracer.TraceDebug("Error: " + text);
    }

    /// <summary>
    /// Run
    /// </summary>
    /// <param name="args">command</param>
    /// <param name="ignore_first">ignore first element</param>
    public void Run(String args, bool ignore_first)
    {
      // Splits the raw command string into arguments: spaces separate tokens and a pair of double
      // quotes keeps the spaces inside it. Example: a "b c" d gives three parts, a, b c and d.
      List<String> parts = new List<String>();
      int offset = 0;
      char[] delimiters = new char[] { ' ', '"' };
      char current = ' ';
      // current holds the last delimiter seen; after an opening quote the next search looks only
      // for the closing quote, then returns to space-or-quote mode.
      for (;;)
      {
        int index;
        if (current != '"')
        {
          index = args.IndexOfAny(delimiters, offset);
          if (index < 0)
          {
            index = args.Length;
          }
          else
          {
            current = args[index];
          }
        }
        else
        {
          // An unclosed quote runs to the end of the string, so everything after it becomes one
          // argument.
          index = args.IndexOf('"', offset);
          if (index < 0)
          {
            index = args.Length;
          }
          else
          {
            current = ' ';
          }
        }
        // Empty spans from repeated spaces or an empty pair of quotes are dropped, so "" never
        // yields an empty argument.
        if (index - offset > 0)
        {
          parts.Add(args.Substring(offset, index - offset));
        }
        // The loop ends only once the end of the string is reached; offset always moves past the
        // delimiter, so each pass makes progress.
        if (index == args.Length)
        {
          break;
        }
        offset = index + 1;
      }
      // Drops the leading program path when the string came from a full process command line; an
      // empty result is left unchanged.
      if (parts.Count > 0 & ignore_first)
      {
        parts.RemoveAt(0);
      }
      Run(parts.ToArray());
    }

    /// <summary>
    /// Run
    /// </summary>
    public void Run(String[] args)
    {
      // The header is printed before parsing, so it appears even when the arguments are rejected.
      PrintHeader();
      CommandLineParser parser = new CommandLineParser();
      try
      {
        // Both a false result and an exception from the parser become the same ErrorException; the
        // inner exception is kept only in the second case.
        if (!parser.ParseArguments(args, this))
        {
          throw new ErrorException(Localizer.CommandLineProcessor_Run_Unable_to_parse_command_line_arguments_);
        }
      }
      catch (Exception exception)
      {
        throw new ErrorException(Localizer.CommandLineProcessor_Run_Unable_to_parse_command_line_arguments_, exception);
      }
      // set trace
      if (!String.IsNullOrEmpty(this.CommLogFile))
      {
        // Logging events are wired only when a log file is given, and are never unhooked, so
        // rerunning through ExecuteFile adds the handlers a second time.
        Tracer.LogFile = this.CommLogFile;
        Log.LogInformationEvent += this.LogInfo;
        Log.LogWarningEvent += this.LogWarn;
        Log.LogErrorEvent += this.LogError;
      }
      //  init(default parameters)
      AppContext.InitSettings();
      AppContext.Settings.TreeModeSinglePST = StringTable.GetText44();
      // A single bare argument that is an OST, PST or XML file is remembered as the single-store
      // tree mode before any command runs.
      if (1 == args.Length)
      {
        String fileName = args[0];
        MailFileFormat format = Helper.GetFileTypeByExtension(fileName);
        if (format == MailFileFormat.OST || format == MailFileFormat.PST || format == MailFileFormat.XML)
        {
          AppContext.Settings.TreeModeSinglePST = fileName;
        }
      }
      // execute text file
      if (this.CommLoad)
      {
        this.ExecuteFile();
        return;
      }
      this.PreparseCommandLine();
      // Only one command runs per call, in this priority order; help wins over everything, and the
      // GUI is the fallback when no command option is set.
      if (this.CommHelp)
      {
        this.CommandHelp();
      }
      else if (!String.IsNullOrEmpty(this.CommKey))
      {
        this.CommandKey();
      }
      else if (!String.IsNullOrEmpty(this.CommMasterKey))
      {
        this.CommandMasterKey();
      }
      else if (this.CommDelKey)
      {
        this.CommandDelKey();
      }
      else if (this.CommDelMasterKey)
      {
        this.CommandDelMasterKey();
      }
      else if (this.CommRemoveLanguage)
      {
        this.CommandRemoveLanguage();
      }
      else if (this.CommAssociate)
      {
        this.CommandAssociate();
      }
      else if (this.CommPrint)
      {
        this.CommandPrint();
      }
      else if (!String.IsNullOrEmpty(this.CommExport))
      {
        this.CommandExport();
      }
      else
      {
        this.CommandGUI();
      }

      // Reached only when no command throws; the ExecuteFile path returns early and leaves Done to
      // the nested Run.
      AppContext.Done();
    }

    private void PreparseCommandLine()
    {
      // A run profile given explicitly is kept; otherwise both branches set the same value.
      if (String.IsNullOrEmpty(this.CommRunProfile))
      {
        if (this.CommValueList != null && 1 == this.CommValueList.Count && Helper.IsMailFile(this.CommValueList[0], true))
        {
          this.CommRunProfile = Localizer.CommandLineProcessor_PreparseCommandLine;
        }
        else
        {
          this.CommRunProfile = Localizer.CommandLineProcessor_PreparseCommandLine;
        }
      }
    }

    /// <summary>
    /// Print header
    /// </summary>
    private void PrintHeader()
    {
      Console.WriteLine(Application.ProductName + Localizer.CommandLineProcessor__PrintHeader___version_ + Application.ProductVersion.ToString());
      Console.WriteLine(_copyright.ToString());
      Console.WriteLine(StringTable.GetText51());
    }
    /// <summary>
    /// Command: Help
    /// </summary>
    private void CommandHelp()
    {
      Console.Write(LocalizedResources.Text01());
    }
    /// <summary>
    /// Command: Registration
    /// </summary>
    private void CommandKey()
    {
      // Prints the key being registered, then prepares the activator, which must exist before
      // TryRegister.
      Console.Write(Localizer.CommandLineProcessor__CommandKey_Trying_to_activate_product_key + this.CommKey + Localizer.CommandLineProcessor__CommandAssociate_DotAndNewLine);
      AppContext.InitLicenseActivator();
      LicenseManager.TryRegister(this.CommKey);
    }
    /// <summary>
    /// CommandMasterKey
    /// </summary>
    private void CommandMasterKey()
    {
    }
    /// <summary>
    /// CommandDelKey
    /// </summary>
    private void CommandDelKey()
    {
      Console.Write(Localizer.CommandLineProcessor__CommandDelKey_Trying_to_remove_stored_keys_);
      LicenseManager.SaveLog(true);
    }
    /// <summary>
    /// Command: Remove language
    /// </summary>
    private void CommandRemoveLanguage()
    {
      AppContext.Settings.Language = StringTable.GetText44();
    }
    /// <summary>
    /// Command: Remove master key
    /// </summary>
    private void CommandDelMasterKey()
    {
    }
    /// <summary>
    /// Command: Associate
    /// </summary>
    private void CommandAssociate()
    {
      String exePath = LocalizedResources.Text12();
      if (0 == this.CommValueList.Count)
      {
        throw new ErrorException(Localizer.CommandLineProcessor__CommandAssociate_You_should_specify_files_extensions_for_association_);
      }
      Console.WriteLine(Localizer.CommandLineProcessor__CommandAssociate_Association_of_email_files_with_MailDex);
      AssociationManager am = new AssociationManager();
      // Extensions are compared case-insensitively by containment, so an argument such as msg or
      // .MSG matches.
      foreach (String ext in this.CommValueList)
      {
        if (ext.ToUpper().Contains(Helper.MsgExtension))
        {
          am.SetAssociation(exePath, LocalizedResources.Text08());
        }
        else if (ext.ToUpper().Contains(Helper.EmlExtension))
        {
          am.SetAssociation(exePath, LocalizedResources.Text03());
        }
        else if (ext.ToUpper().Contains(Helper.PstExtension))
        {
          am.SetAssociation(exePath, LocalizedResources.Text11());
        }
        else if (ext.ToUpper().Contains(Helper.OstExtension))
        {
          am.SetAssociation(exePath, LocalizedResources.Text10());
        }
        else
        {
          // The first unknown extension stops the loop: associations set before it stay in place
          // and the exit code becomes -1.
          Console.WriteLine(Localizer.CommandLineProcessor__CommandAssociate_Unknown_extension);
          Environment.ExitCode = -1;
          return;
        }
      }
    }

    /// <summary>
    /// Sorts list with emails
    /// </summary>
    /// <param name="sortColumn">sort by column</param>
    /// <param name="sortOrder">sort order style</param>
    /// <param name="list">mail collection object to sort</param>
    private void SortMailList(String sortColumn, String sortOrder, MailCollection list)
    {
      // sorting
      if (sortColumn != String.Empty)
      {
        // sorting order
        MailSortBy msb = MailSortBy.None;
        // Sort columns are single letters, case-insensitive; an unknown letter leaves the list
        // unsorted.
        switch (sortColumn.ToUpper())
        {
          case "F": msb = MailSortBy.From; break;
          case "T": msb = MailSortBy.To; break;
          case "C": msb = MailSortBy.CC; break;
          case "B": msb = MailSortBy.BCC; break;
          case "J": msb = MailSortBy.Subject; break;
          case "S": msb = MailSortBy.SubmitTime; break;
          case "D": msb = MailSortBy.ReceivedTime; break;
          case "A": msb = MailSortBy.HasAttachments; break;
          case "Z": msb = MailSortBy.Size; break;
          case "P": msb = MailSortBy.File; break;
          case "N": msb = MailSortBy.InternalPath; break;
          case "Y": msb = MailSortBy.SourceFormat; break;
        }
        if (msb != MailSortBy.None)
        {
          // sorting order
          MailSortOrder mso = MailSortOrder.Asc;
          // Any order other than D, including an empty one, sorts ascending.
          if (sortOrder.ToUpper() == "D")
          {
            mso = MailSortOrder.Des;
          }
          list.Sort(msb, mso);
        }
      }
    }

    /// <summary>
    /// Command: Print
    /// </summary>
    private void CommandPrint()
    {
      // commad line for headless mode
      Context.ConsoleMode = true;
      // exception
      if (0 >= this.CommValueList.Count)
      {
        // An empty value list is rejected before the license check and any initialisation.
        throw new ErrorException(Localizer.CommandLineProcessor__CommandPrintExecute_You_should_specify_email_files_for_printing_);
      }
      Console.WriteLine(Localizer.CommandLineProcessor_CommandPrintExecute_Trying_to_print_emails);
      // accept license
      new LicenseCheckAction().Run();
      // init
      AppContext.InitSettings();
      AppContext.InitSmartFormats();
      // init manager
      AppContext.InitMailManager();
      // email list from profile
      MailCollection col = new MailCollection();
      col.AddRange(this.CommValueList);
      // Sorting is skipped for a single file, where order cannot change.
      if (1 < col.Count)
      {
        this.SortMailList(this.CommSortBy, this.CommSortOrder, col);
      }
      // create print action
      ActionPrintMail action = new ActionPrintMail(col);
      // Both dialogs are turned off so printing runs without user interaction; an empty printer
      // name is passed through as given.
      action.ShowPreview = false;
      action.ShowPrintDialog = false;
      action.PrinterName = this.CommPrinter;
      // run action
      action.Run();
    }

    private void SetupProxySettings()
    {
      // Proxy settings are applied only when a host is given; the port defaults to 8080 and user
      // and password may stay empty.
      if (!String.IsNullOrEmpty(this.CommExportPdfProxyHost))
      {
        Zaltenor.SmartFormats.Factory.PdfProxyHost = this.CommExportPdfProxyHost;
        Zaltenor.SmartFormats.Factory.PdfProxyPort = this.CommExportPdfProxyPort;
        Zaltenor.SmartFormats.Factory.PdfProxyUser = this.CommExportPdfProxyUser;
        Zaltenor.SmartFormats.Factory.PdfProxyPassword = this.CommExportPdfProxyPassword;
      }
    }

    /// <summary>
    /// Prepationo to command: Export
    /// </summary>
    private void PrepareToCommandExport()
    {
      AppContext.InitSmartFormats();
    }

    /// <summary>
    /// Command: Export
    /// </summary>
    private void CommandExport()
    {
      // exception if no files
      if (0 >= this.CommValueList.Count)
      {
        throw new ErrorException(Localizer.CommandLineProcessor__CommandExport_You_should_specify_email_files_for_exporting_);
      }
      Console.WriteLine(Localizer.CommandLineProcessor_CommandExport_Exporting_emails_using_profile_ + this.CommExport + Localizer.CommandLineProcessor_CommandExport_);
      // accept license
      new LicenseCheckAction().Run();
      // init
      AppContext.InitSettings();
      // Formats are initialised and the proxy configured before exporting is initialised with the
      // optional config file.
      PrepareToCommandExport();
      SetupProxySettings();
      AppContext.InitExporting(this.CommExportConfig);
      // init manager
      AppContext.InitMailManager();
      // commad line for headless mode
      Context.ConsoleMode = true;
      // email list from profile
      MailCollection col = new MailCollection();
      // loop by file names
      foreach (String filePath in this.CommValueList)
      {
        // if MS compaund container
        MailContainerPath compond = MailContainerPath.Parse(filePath);
        // check what is that
        FileAttributes fa;
        try
        {
          // For a container path, the attributes come from the outer file; a missing path aborts
          // the whole export and names the argument as typed.
          if (null != compond)
          {
            fa = File.GetAttributes(compond.FilePath);
          }
          else
          {
            fa = File.GetAttributes(filePath);
          }
        }
        catch (Exception ex)
        {
          throw new ErrorException(String.Format(Localizer.CommandLineProcessor__CommandExport_Unable_to_open_file___0__, filePath), ex);
        }
        if ((fa & FileAttributes.Directory) == 0)
        {
          // single file check
          if (Zaltenor.Mail.Helper.IsMailContainer(filePath) && null == compond)
          {
            // A plain container file gets the root suffix appended so the whole store is exported;
            // a container path that already names an inner item is added as is.
            String file = filePath + Localizer.CommandLineProcessor__CommandExport__Root;
            col.Add(file);
            Console.WriteLine(Localizer.CommandLineProcessor__CommandExport__Found_ + filePath + Localizer.CommandLineProcessor__CommandExport__adding_for_export_);
          }
          else
          {
            col.Add(filePath);
            Console.WriteLine(Localizer.CommandLineProcessor__CommandExport__Found_ + filePath + Localizer.CommandLineProcessor__CommandExport__adding_for_export_);
          }
        }
        else
        {
          // directory
          Console.WriteLine(Localizer.CommandLineProcessor__CommandExport_Scanning_directory + filePath + Localizer.CommandLineProcessor__CommandAssociate_DotAndNewLine);
          // recursin detection
          ActionEnumFiles enumAction = new ActionEnumFiles(filePath, false);
          enumAction.Run();
          foreach (String file in enumAction.Result)
          {
            col.Add(file);
            Console.WriteLine(Localizer.CommandLineProcessor__CommandExport__Found_ + file + Localizer.CommandLineProcessor__CommandExport__adding_for_export_);
          }
        }
      }
      // check list
      if (0 == col.Count)
      {
        Console.WriteLine(Localizer.CommandLineProcessor__CommandExport_Nothing_found_to_export_);
        return;
      }
      // out path
      String outDir = String.Empty;
      // A missing or empty output directory falls back to an empty string, and ActionExportMails
      // decides where files go.
      if (Directory.Exists(this.CommOutputDir))
      {
        outDir = this.CommOutputDir;
      }
      this.SortMailList(this.CommSortBy, this.CommSortOrder, col);
      List<IMailItem> lrItems = new List<IMailItem>(col);
      // The list is reindexed after sorting so the indices follow the sorted order.
      ListUtility.ReindexMailFix(ref lrItems);
      ActionExportMails exportAction = new ActionExportMails(lrItems, outDir);
      exportAction.ExportProfileName = this.CommExport;
      // run action
      exportAction.Run();
    }

    /// <summary>
    /// Executes command from text file
    /// </summary>
    private void ExecuteFile()
    {
      // commad line for headless mode
      Context.ConsoleMode = true;
      // is there are any arguments
      if (1 != this.CommValueList.Count)
      {
        throw new ErrorException(Localizer.CommandLineProcessor__CommandLoad_You_should_specify_file_name_for_loading_);
      }
      StreamReader sr = File.OpenText(this.CommValueList[0]);
      String commandLine = sr.ReadToEnd();
      sr.Close();
      // CommLoad is cleared before rerunning so the nested Run does not load the file again; the
      // file content may still contain its own load option.
      this.CommLoad = false;
      Context.ConsoleMode = false;
      // rerun self
      this.Run(commandLine, false);
    }

    /// <summary>
    /// Command: GUI
    /// </summary>
    private void CommandGUI()
    {
      // commad line for explorer mode
      Context.ConsoleMode = false;
      // init
      AppContext.InitSettings();
      AppContext.InitBaseGUI();
      AppContext.InitSmartFormats();
      SetupProxySettings();
      AppContext.InitExporting(this.CommExportConfig);
      AppContext.InitMailManager();
      // init mail collection
      bool showWizard = false;
      AppContext.InitViewer(ref showWizard);
      // exit if needed
      if (showWizard)
      {
        return;
      }
      // show
      AppContext.Viewer.Run();
    }
  }
}
